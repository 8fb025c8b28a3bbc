using UnityEngine;

// Enables the input when the object becomes active.
public class AutoEnableInput : MonoBehaviour
{
	private UICamera _uiCamera;
	
	// The reference to the UICamera is found on Awake.
	void Awake ()
	{
		_uiCamera = GetComponent<UICamera>();
	}
	
	// Turns on the "useMouse" and "useTouch" in the UICamera component.
	void OnEnable ()
	{
		// Turns input back on whenever this UI camera becomes active again.
		_uiCamera.useMouse = true;
		_uiCamera.useTouch = true;
	}
}
