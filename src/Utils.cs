/*
 * Static vector helpers. angleDir gives 1, -1 or 0 for a target right of, left of, or in line with
 * fwd about up. direction gives the sign of heading's dot product with fwd.
 */
using UnityEngine;

public class Utils{
	public Utils(){}
	
	
	public static float angleDir(Vector3 fwd,Vector3 targetDir, Vector3 up)
	{
		Vector3 perp = Vector3.Cross( fwd, targetDir);
		float dir = Vector3.Dot(perp, up);
		
		if (dir > 0)
		{
			return 1;
		}
		else if(dir < 0)
		{
			return -1;
		}
		else
		{
			return 0;
		}
	}
	
	
	public static int direction(Vector3 heading, Vector3 fwd)
	{
		// Normalizing does not change the sign. A zero heading normalizes to zero and so returns
		// 0.
		Vector3 norm = heading.normalized;
		float dir = Vector3.Dot(norm, fwd);
		
		if (dir > 0.0f)
		{
			return 1;
		}
		else if(dir < 0.0f)
		{
			return -1;
		}
		else
		{
			return 0;
		} 
		
	}
}
