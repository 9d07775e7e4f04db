/*
 * Slides a container horizontally toward a target x, easing a tenth of the remaining distance each
 * frame while a direction is set. After each step it moves the target back so the edges do not
 * pass their anchors.
 */
using UnityEngine;

public class SliderBar : MonoBehaviour
{
	public Transform _left_edge;
	public Transform _right_edge;
	public Transform _left_anchor;
	public Transform _right_anchor;
	public Transform _container;
	
	
	
	bool _is_moving ;
	float _velocity;
	float _target_position;
	
	direction _current_direction;
	public enum direction
	{
		LEFT = -1,
		RIGHT = 1,
		STOP = 0
	};
	void Start ()
	{
		_current_direction = direction.STOP;
	}

	public void move (direction direction, float vel)
	{
		_current_direction = direction;
		
		_velocity = vel ;
		
		// The target is the current x plus a sixth of the velocity, so vel 30 from x 2 aims at x
		// 7.
		_target_position = _container.position.x + _velocity/6f;
	}
	
	
	public void moveTo (Vector2 pos)
	{
		// Like move, this sets the container's target position; it leaves the direction unchanged.
		_target_position = pos.x;
	}
	
	
	// Update is called once per frame
	void Update ()
	{
		// While the direction is STOP, targets set by moveTo are not followed.
		if(_current_direction != direction.STOP)
		{
			
			Vector3 _pos = _container.position;
			
			_pos.x += (_target_position - _pos.x)/10f;
			_container.position = _pos;

			if(_left_edge.position.x > _left_anchor.position.x)
			{
				_target_position = _pos.x  + (_left_anchor.position.x - _left_edge.position.x);
			}
			
			if(_right_edge.position.x < _right_anchor.position.x)
			{
				_target_position = _pos.x  + (_right_anchor.position.x - _right_edge.position.x);
			}
		}
	}
}
