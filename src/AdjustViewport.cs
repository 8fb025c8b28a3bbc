/*
 * Fits the camera at startup into a centred rectangle that keeps the 800 by 480 aspect ratio,
 * leaving bars on the remaining sides.
 */
using UnityEngine;

public class AdjustViewport : MonoBehaviour {
	
	void Start() 
	{
		if(camera != null)
		{
			float width = (Screen.width / 800.0f);
			float height = (Screen.height / 480.0f);
			
			if(width < height)
			{
				float ratio = width / height;
				float y = (1.0f - ratio) * 0.5f;
				camera.rect = new Rect(0, y, 1, ratio);
			}
			else
			{
				float ratio = height / width;
				float x = (1.0f - ratio) * 0.5f;
				camera.rect = new Rect(x, 0, ratio, 1);
			}
		}
	}
}
