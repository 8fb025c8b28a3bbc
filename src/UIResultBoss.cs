/*
 * Boss result screen. It shows the score, the remaining time as mm:ss, the time bonus and, when
 * the selected character is owned, the level bonus and gold. It then enables the default audio
 * object.
 */
using UnityEngine;

public class UIResultBoss : UIResult
{
	public UILabel labelScore;
	public UILabel labelTime;
	public UILabel labelTimeBonus;
	public UILabel labelLevleBonus;
	public UILabel labelGold;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public override void UpdateUI()
	{
		OwnedCharacter oc = ZombieServer.instance.GetOwendCharacter(ZombieServer.instance.selectedCharacter);
		// The level bonus and gold labels are left unchanged if the selected character is not
		// owned.
		if(oc != null)
		{
			labelLevleBonus.text = string.Format("{0}%", oc.level);
			labelGold.text = acquiredGold.ToString();
		}
		
		labelScore.text = acquiredScore.ToString();

		// E.g. 125.7 seconds gives min 2 and sec 5, shown as "02:05".
		int min = Mathf.FloorToInt(remainTime / 60.0f);
		int sec = Mathf.FloorToInt(remainTime - (min * 60));
		labelTime.text = string.Format("{0:D2}:{1:D2}", min, sec);

		int score = 0;
		// Recomputes the same bonus that SetupRecord added to the score; without a bonus it shows
		// "+0".
		if(isTimeBonus)
			score = (int)remainTime * GameData.bossMission.bonus;
		labelTimeBonus.text = string.Format("+{0}", score);

		audioDefault.SetActive(true);
	}
}
