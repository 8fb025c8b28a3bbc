/*
 * Shows the score from UpdateScoreUI messages and, when the label has a tween, replays it from the
 * start on each update.
 */
using UnityEngine;

public class UIStageScore : MonoBehaviour
{
    public UILabel labelScore;
	
	void OnEnable()
	{
		Messenger<int>.AddListener("UpdateScoreUI", UpdateScoreUI);
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener("UpdateScoreUI", UpdateScoreUI);
	}
	
	void UpdateScoreUI(int count)
	{
		labelScore.text = count.ToString();

		//score가 갱신될 때마다 연타 효과를 준다.
		UITweener tween = labelScore.GetComponent<UITweener>();
		if(tween != null)
		{
			tween.Reset();
			tween.Play(true);
		}
	}
}
