/*
 * Shows the selected character's face together with health and shield sliders, all driven by
 * messages while the object is enabled. Start and RelayEnd reload the face for the character
 * selected at that moment and stop the crisis effect. PlayCrisisEffect enables and plays every
 * tween on the face sprite, and StopCrisisEffect rewinds them.
 */
using UnityEngine;

public class UIStagePlayerInfo : MonoBehaviour 
{
	public UISprite spriteFace;
	public UISlider sliderHealth;
    public UISlider sliderShield;
	
	void OnEnable()
	{
		Messenger.AddListener("RelayEnd", RelayEnd);
		Messenger.AddListener("PlayCrisisEffect", PlayCrisisEffect);
		Messenger.AddListener("StopCrisisEffect", StopCrisisEffect);
		Messenger<float>.AddListener("UpdateHealthUI", UpdateHealthUI);
		Messenger<float>.AddListener("UpdateShieldUI", UpdateShieldUI);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("RelayEnd", RelayEnd);
		Messenger.RemoveListener("PlayCrisisEffect", PlayCrisisEffect);
		Messenger.RemoveListener("StopCrisisEffect", StopCrisisEffect);
		Messenger<float>.RemoveListener("UpdateHealthUI", UpdateHealthUI);
		Messenger<float>.RemoveListener("UpdateShieldUI", UpdateShieldUI);		
	}
	
	void Start()
	{
		_selectFace();
		
		// Health starts full, since the slider value runs from 0 to 1.
		UpdateHealthUI(1);
		StopCrisisEffect();
	}
	
	void _selectFace()
	{
		PlayerData data = GameData.GetPlayerData(ZombieServer.instance.selectedCharacter);
		
		spriteFace.spriteName = data.icon;
	}
	
	void RelayEnd()
	{
		_selectFace();
		StopCrisisEffect();
	}
	
	void PlayCrisisEffect()
	{
		UITweener[] tweens = spriteFace.GetComponents<UITweener>();
		foreach(UITweener tween in tweens)
		{
			tween.enabled = true;
			tween.Play(true);
		}
	}
	
	void StopCrisisEffect()
	{
		UITweener[] tweens = spriteFace.GetComponents<UITweener>();
		
		foreach(UITweener tween in tweens)
		{
			tween.Reset();
			// Sampling at 0 before disabling puts the face back in its starting state; disabling
			// alone would leave it wherever the tween had stopped.
			tween.Sample (0,false);
			tween.enabled = false;
		}
	}
	
	void UpdateHealthUI(float value)
	{
		sliderHealth.sliderValue = value;
	}
	
	void UpdateShieldUI(float value)
	{
		sliderShield.sliderValue = value;
	}
}
