/*
 * Shows patch progress while enabled by listening for state text and progress messages and
 * removing both listeners on disable.
 */
using UnityEngine;

public class UIPatch : MonoBehaviour
{
	public UILabel labelState;
	public UILabel labelProgress;
	public UISlider sliderProgress;

	void OnEnable()
	{
		Messenger<string>.AddListener("SetTextState", SetTextState);
		Messenger<float>.AddListener("UpdateProgress", UpdateProgress);
	}

	void OnDisable()
	{
		Messenger<string>.RemoveListener("SetTextState", SetTextState);
		Messenger<float>.RemoveListener("UpdateProgress", UpdateProgress);
	}

	void SetTextState(string text)
	{
		labelState.text = text;
	}

	void UpdateProgress(float value)
	{
		value = Mathf.Clamp01(value);
		// Rounds to the nearest whole percent, e.g. 0.456 becomes 46.1 and then "46 %".
		labelProgress.text = (int)(value * 100.0f + 0.5f) + " %";
		sliderProgress.sliderValue = value;
	}
}
