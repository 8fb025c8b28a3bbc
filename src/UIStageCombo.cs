/*
 * Shows the combo count and the time left to extend the combo, and replays the label's child
 * tweens on every count change. ShowComboUI and HideComboUI play the panel tweens forward or
 * backward, and only the hide path has the first tween call DeactiveSelf when it finishes.
 */
using UnityEngine;

public class UIStageCombo : MonoBehaviour
{
    public UILabel labelCombo;
	public UISlider sliderComboTime;
	
	public UITweener[] tweens;

	void OnEnable()
	{
		Messenger<int>.AddListener("UpdateComboCountUI", UpdateComboCountUI);
		Messenger<float>.AddListener("UpdateComboProgress", UpdateComboProgress);
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener("UpdateComboCountUI", UpdateComboCountUI);
		Messenger<float>.RemoveListener("UpdateComboProgress", UpdateComboProgress);
	}
	
	void UpdateComboCountUI(int count)
	{
		labelCombo.text = count.ToString();

		//count가 갱신될 때마다 연타 효과를 준다.
		UITweener[] children = labelCombo.GetComponentsInChildren<UITweener>();
		foreach(UITweener tween in children)
		{
			tween.Reset();
			tween.Play(true);
		}
	}
	
	void UpdateComboProgress(float value)
	{
		sliderComboTime.sliderValue = value;
	}

	void ShowComboUI()
	{
		if(tweens.Length > 0)
		{
			// The finish callback is cleared here so that a show following a hide does not switch
			// the object off when its tween ends.
			tweens[0].eventReceiver = null;
			tweens[0].callWhenFinished = string.Empty;
			for(int i=0; i<tweens.Length; i++)
			{
				tweens[i].gameObject.SetActive(true);
				tweens[i].Play(true);
			}
		}
	}
	
	void HideComboUI()
	{
		if(tweens.Length > 0)
		{
			tweens[0].eventReceiver = this.gameObject;
			tweens[0].callWhenFinished = "DeactiveSelf";
			for(int i=0; i<tweens.Length; i++)
			{
				tweens[i].gameObject.SetActive(true);
				tweens[i].Play(false);
			}
		}
		
	}

	void DeactiveSelf()
	{
		gameObject.SetActive(false);
	}

}
