/*
 * Draws a texture on the immediate-mode GUI, placed at the object's local x and y and rotated
 * about the texture's centre. Start runs align, then getDimension and calculate. These turn the
 * chosen Alignment into fractional offsets, set the size, and build a rect with its pivot. OnGUI
 * draws that rect on each GUI pass. In the editor the three steps rerun on every pass, so
 * inspector edits show at once. In a player the rect stays as Start left it.
 */
using UnityEngine;

public class CustomGuiTexture : MonoBehaviour
{
    public enum Alignment
    {
        TOP_LEFT, TOP, TOP_RIGHT,
        CENTER, LEFT, RIGHT,
        BOTTOM_LEFT, BOTTOM, BOTTOM_RIGHT
    }

    public Texture2D _texture;
    public float _angle;
    public Vector2 _size;
    public Alignment _align;
    public Color _color;
    public bool _auto_size;
	public ScaleMode _scale_mode;
	
    Vector2 _position;
    Rect _rect;
    Vector2 _pivot;
    /// <summary>
    /// These are the fractions of the width and height subtracted from the position: 0 puts the
    /// position on the left or top edge, 0.5 at the centre, and 1 on the right or bottom edge.
    /// </summary>
    float _x_align_factor;
    float _y_align_factor;

    void Start()
    {
        _position = new Vector2(0, 0);
        align();
        if (_texture)
        {
            getDimension();
            calculate();
        }
    }

    private void calculate()
    {
        _position = new Vector2(transform.localPosition.x, transform.localPosition.y);
        // For example, CENTER with position (100,50) and size (40,20) gives a rect at (80,40) that
        // is 40 by 20.
        _rect = new Rect(_position.x - _size.x * _x_align_factor,
                        _position.y - _size.y * _y_align_factor,
                        _size.x, _size.y);
        // The pivot is the rect's centre, (100,50) in the example above, so rotation turns the
        // texture about its middle whatever the alignment.
        _pivot = new Vector2(_rect.xMin + _rect.width * 0.5f, _rect.yMin + _rect.height * 0.5f);
    }

    private void getDimension()
    {
        // Without _auto_size the _size set in the inspector is kept and the texture is scaled into
        // it by _scale_mode.
        if (_auto_size) { _size = new Vector2(_texture.width, _texture.height); }
    }

    private void align()
    {
        switch (_align)
        {
            case Alignment.CENTER:
                _x_align_factor = 0.5f; _y_align_factor = 0.5f;
                break;
            case Alignment.LEFT:
                _x_align_factor = 0f; _y_align_factor = 0.5f;
                break;
            case Alignment.RIGHT:
                _x_align_factor = 1f; _y_align_factor = 0.5f;
                break;
            case Alignment.TOP:
                _x_align_factor = 0.5f; _y_align_factor = 0f;
                break;
            case Alignment.BOTTOM:
                _x_align_factor = 0.5f; _y_align_factor = 1f;
                break;
            case Alignment.TOP_LEFT:
                _x_align_factor = 0f; _y_align_factor = 0f;
                break;
            case Alignment.TOP_RIGHT:
                _x_align_factor = 1f; _y_align_factor = 0f;
                break;
            case Alignment.BOTTOM_LEFT:
                _x_align_factor = 0f; _y_align_factor = 1f;
                break;
            case Alignment.BOTTOM_RIGHT:
                _x_align_factor = 1f; _y_align_factor = 1f;
                break;
        }
    }

    void OnGUI()
    {
        if (_texture)
        {
            if (Application.isEditor)
            {
                align();
                getDimension();
                calculate();
            }
            // The rotation works by changing GUI.matrix before the draw, with _angle in degrees.
            GUIUtility.RotateAroundPivot(_angle, _pivot);
            GUI.DrawTexture(_rect, _texture, _scale_mode);
        }
    }
}
