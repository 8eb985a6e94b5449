/*
 * Scales the object uniformly so its bounds width becomes XMaxSize percent of the screen width.
 * For example, 10 on a 1000-pixel screen targets 100, which halves a 200-wide object.
 * scaleDownOnly skips objects that are already narrower.
 */
using UnityEngine;

public class XScaleModifayer : MonoBehaviour {
	
	public bool scaleDownOnly;
	public bool calulateStartOnly;
	public float XMaxSize = 10;

	void Awake () {
		Calculate();
	}
	
	void FixedUpdate () {
		if(!calulateStartOnly)
			Calculate();
	}
	
	public void Calculate()
	{
		Rect tSize = PreviewScreenUtil.getObjectBounds(gameObject);
		
		float x = (Screen.width/100f)*XMaxSize;
		
		if(tSize.width<x&&scaleDownOnly)
				return;
		
		float scale = x/tSize.width;
		transform.localScale = transform.localScale*scale;
	}
}
