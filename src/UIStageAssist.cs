/*
 * Shows the assist button with an icon for the current assist level, and listens for level changes
 * and input toggles only while enabled.
 */
using UnityEngine;

public class UIStageAssist : MonoBehaviour
{
	public UISprite sprite;
	public GameObject button;
	
	void Start()
	{
		// The button starts hidden until an UpdateAssistUI message with a level above None
		// arrives.
		button.SetActive(false);
	}
	
	void OnEnable()
	{
		Messenger<AssistType>.AddListener("UpdateAssistUI", UpdateUI);
		Messenger<bool>.AddListener("EnablePlayerInput", EnablePlayerInput); 
	}
	
	void OnDisable()
	{
		Messenger<AssistType>.RemoveListener("UpdateAssistUI", UpdateUI);
		Messenger<bool>.RemoveListener("EnablePlayerInput", EnablePlayerInput); 
	}
	
	void UpdateUI(AssistType type)
	{
		switch(type)
		{
		case AssistType.None:
			button.SetActive(false);
			break;
		case AssistType.Level_1:
			button.SetActive(true);
			sprite.spriteName = "missile";
			break;
		case AssistType.Level_2:
			button.SetActive(true);
			sprite.spriteName = "missile_x2";
			break;		
		case AssistType.Level_3:
			button.SetActive(true);
			sprite.spriteName = "nuclear";
			break;
		}
	}
	
	void EnablePlayerInput(bool bEnable)
	{
		// Only the collider is toggled, so the button stays visible but ignores touches while
		// input is off.
		button.collider.enabled = bEnable;
	}
}
