/*
 * Holds one traffic light's GameObjects: red, green and yellow lamps looked up by key in _lights,
 * plus a collider object. setSignal records the state and shows only the lamp for that state. The
 * collider is active only on red, which is also the only state that clears is_changeable. The lamp
 * properties throw KeyNotFoundException for any key never added, so all three lamps must be
 * registered before setSignal or turnOffAll runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrafficSignal
{
		public GameObject _parent;
		public GameObject _collider;
		/// <summary>
		/// Holds the enum's default value until the first setSignal call.
		/// </summary>
		private TrafficSignalState _state;
		private bool _is_changeable;
		public Dictionary<TrafficSignalKeys, GameObject> _lights;

		public TrafficSignal ()
		{
				_lights = new Dictionary<TrafficSignalKeys, GameObject>();
				_is_changeable = true;
		}

		public bool is_changeable {
				get {
						return _is_changeable;
				}
		}

		public TrafficSignalState current_state {
				get {
						return _state;
				}
		}

		public GameObject red {
				get {
						return _lights[TrafficSignalKeys.red];
				}
		}

		public GameObject green {
				get {
						return _lights[TrafficSignalKeys.green];
				}
		}

		public GameObject yellow {
				get {
						return _lights[TrafficSignalKeys.yellow];
				}
		}

		public void setSignal (TrafficSignalState new_state)
		{
				_state = new_state;
				
				// A state outside the four cases changes nothing except _state.
				switch (_state) {
				case TrafficSignalState.g:
						_is_changeable = true;
						// Each branch sets both the object's own active flag and
						// SetActiveRecursively, which also covers the lamp's child objects.
						green.active = true;
						green.SetActiveRecursively(true);
						
						red.active = false;
						red.SetActiveRecursively(false);
				
						yellow.active = false;
						yellow.SetActiveRecursively(false);
				
						_collider.active = false;
						break;
				case TrafficSignalState.r:
						_is_changeable = false;
						green.SetActiveRecursively(false);
						green.active = false;
				
						red.SetActiveRecursively(true);
						red.active = true;
				
						yellow.SetActiveRecursively(false);
						yellow.active = false;
				
						_collider.active = true;
						break;
				case TrafficSignalState.y:
						_is_changeable = true;
						green.SetActiveRecursively(false);
						green.active = false;
				
						red.SetActiveRecursively(false);
						red.active = false;
				
						yellow.SetActiveRecursively(true);
						yellow.active = true;
				
						_collider.active = false;
						break;
				case TrafficSignalState.off:
						_is_changeable = true;
						green.SetActiveRecursively(false);
						green.active = false;
				
						red.SetActiveRecursively(false);
						red.active = false;
				
						yellow.SetActiveRecursively(false);
						yellow.active = false;
						
						_collider.active = false;
						break;
				}
		}

		/// <summary>
		/// Same as setSignal(off): all lamps hidden, collider inactive, and changeable.
		/// </summary>
		public void turnOffAll ()
		{
				setSignal(TrafficSignalState.off);
		}
}
