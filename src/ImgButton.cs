/*
 * Shows an on or off sprite on its object's Image component.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImgButton : MonoBehaviour
{
	public Sprite onSprite;
	public Sprite offSprite;

	public void ChangeSprite (bool on)
	{
		GetComponent<Image> ().sprite = on ? onSprite : offSprite;
	}
}
