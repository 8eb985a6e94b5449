/*
 * Extension methods that move a GameObject or Transform to one of nine screen anchor points,
 * optionally inset by pixelsFromEdge and seen through a given camera. Every overload forwards to
 * DoScreenPlacement, defaulting the inset to zero and the camera to Camera.main.
 */
using UnityEngine;
public static class ScreenPlacementExtension
{
	public static void ScreenPlacement(this GameObject target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this GameObject target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, Vector2.zero, renderingCamera);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, Camera.main);
	}
	
	public static void ScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		DoScreenPlacement(target.transform, position, pixelsFromEdge, renderingCamera);
	}

	/// <summary>
	/// Converts a screen-pixel anchor to a world point with ScreenToWorldPoint and moves the target
	/// there. Horizontal insets run inward from the left and right edges, or are added to the
	/// horizontal centre. Vertical insets run down from the top, down from the vertical centre, or
	/// up from the bottom. For example, on a 1920x1080 screen, UpperRight with (10, 20) maps to
	/// screen point (1910, 1060).
	/// </summary>
	private static void DoScreenPlacement(this Transform target, ScreenPosition position, Vector2 pixelsFromEdge, Camera renderingCamera)
	{
		Vector3 placement = Vector3.zero;
		
		// The depth passed to ScreenToWorldPoint is the world z gap between the target and the
		// camera, which keeps the target's z when the camera looks along +z.
		float zOffset = -renderingCamera.transform.position.z + target.position.z;
		
		switch (position)
		{
			case ScreenPosition.UpperLeft:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((pixelsFromEdge.x), Screen.height - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.UpperMiddle:
				// Screen.width/2 is integer division, so an odd width of 1081 gives 540.
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2) + pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.UpperRight:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.Left:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((pixelsFromEdge.x), Screen.height/2 - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.Middle:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2) + pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.Right:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, Screen.height/2 - pixelsFromEdge.y, (zOffset)));
				break;
			case ScreenPosition.LowerLeft:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((pixelsFromEdge.x), (pixelsFromEdge.y), (zOffset)));
				break;
			case ScreenPosition.LowerMiddle:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3((Screen.width/2) + pixelsFromEdge.x, (pixelsFromEdge.y), (zOffset)));
				break;
			case ScreenPosition.LowerRight:
				placement = renderingCamera.ScreenToWorldPoint(new Vector3(Screen.width - pixelsFromEdge.x, (pixelsFromEdge.y), (zOffset)));
				break;
		}

		// A position that no case matches leaves placement at the world origin.
		target.transform.position = placement;
	}
}
