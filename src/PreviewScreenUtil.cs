using UnityEngine;

public static class PreviewScreenUtil
{
	/// <summary>
	/// The object's renderer bounds on screen, in pixels, through Camera.main.
	/// </summary>
	public static Rect getObjectBounds (GameObject target)
	{
		var bounds = target.GetComponent<Renderer> ().bounds;
		var min = Camera.main.WorldToScreenPoint (bounds.min);
		var max = Camera.main.WorldToScreenPoint (bounds.max);
		return new Rect (min.x, min.y, max.x - min.x, max.y - min.y);
	}
}
