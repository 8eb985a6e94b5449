/*
 * Shows frames per second, recomputed about four times a second.
 */
using UnityEngine;
using UnityEngine.UI;
public class FPSDisplay : MonoBehaviour
{		
	public Text fpsLabel;
	float frameCount = 0;
	float dt = 0;
	float fps = 0;
	float updateRate = 4.0f;  // 4 updates per sec.
		
	void Update()
	{
		frameCount++;
		dt += Time.deltaTime;
		if (dt > 1.0/updateRate)
		{
			fps = frameCount / dt ;
			frameCount = 0;
			// Subtracting the window instead of zeroing dt carries leftover time forward: a dt of
			// 0.27 becomes 0.02.
			dt -= 1.0f/updateRate;
		}
		if(fpsLabel)	
			fpsLabel.text = "FPS: " + (int)fps;
	}
}
