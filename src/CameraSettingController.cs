/*
 * Copies the inspector's clear flags and background color onto the main camera at Start.
 */
using UnityEngine;

public class CameraSettingController : MonoBehaviour
{
	public CameraClearFlags clearFalgs ;
	public Color background;
	
	void Start () {
		Camera.main.clearFlags = clearFalgs ;
		Camera.main.backgroundColor = background ;
	}
}
