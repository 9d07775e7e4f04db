using UnityEngine;

public static class UMath {

	/// <summary>
	/// The rect moved, same size, so that it lies inside the screen.
	/// </summary>
	public static Rect ClampToScreen(Rect r){
		r.x = Mathf.Clamp(r.x, 0, Screen.width - r.width);
		r.y = Mathf.Clamp(r.y, 0, Screen.height - r.height);
		return r;
	}
}
