/*
 * Holds the collection slider and turns the UI to face world forward after each frame's movement.
 */
using UnityEngine;

public class CharacterUI : MonoBehaviour 
{
	public UISlider itemCollection;
	
	void Start() 
	{
	}
	
	void Update() 
	{
	}
	
	void LateUpdate()
	{
		transform.forward = Vector3.forward;
	}
}
