/*
 * Shows a time bonus value, sets the label and sprite back to white and replays from the start
 * every child tween found once in Awake. DeactiveSelf hides the object.
 */
using UnityEngine;

public class UIStageTimeBonus : MonoBehaviour
{
	public UILabel labelBonus;
	public UISprite sprite;
	
	UITweener[] tweens;

	
	void Awake()
	{
		tweens = GetComponentsInChildren<UITweener>();
	}
	
	void Show(int point)
	{
		labelBonus.text = point.ToString();	
		labelBonus.color = Color.white;
		sprite.color = Color.white;
		
		foreach(UITweener tween in tweens)
		{
			tween.Reset();
			tween.Play(true);
		}			
	}
	
	void DeactiveSelf()
	{
		gameObject.SetActive(false);
	}
}
