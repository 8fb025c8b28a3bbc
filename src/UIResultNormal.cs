/*
 * Normal result screen. A score above the stored best replaces that best, shows the new-record
 * frame with high-score audio and may offer a review reward once. Any other score shows the plain
 * record frame with the default audio. Both cases show the level bonus and gold when the character
 * is owned.
 */
using UnityEngine;
using LitJson;

public class UIResultNormal : UIResult
{
	public UILabel labelScore;
	public UILabel labelNewScore;
	public GameObject frameRecord;
	public GameObject frameNewRecord;
	public GameObject audioHighScore;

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
		// Only a strictly higher score counts; writing it back means a later result compares
		// against this new best.
		if(ZombieServer.instance.localUser.point < acquiredScore)
		{
			ZombieServer.instance.localUser.point = acquiredScore;
			
			frameRecord.SetActive(false);
			frameNewRecord.SetActive(true);
			labelNewScore.text = acquiredScore.ToString();
			audioHighScore.SetActive(true);

			// 리뷰
			if(ZombieServer.instance.isGuestLogin == false && ZombieServer.instance.appstoreSubmission == 0 && (ZombieServer.instance.eventFlag & 0x4) == 0)
			{
				// Falls back to 5 when the price table has no review reward entry.
				int gold = 5;
				if(ZombieServer.instance.priceTable.ContainsKey("review_reward_crystal"))
					gold = ZombieServer.instance.priceTable["review_reward_crystal"];
				UINotice.instance.Show(Localization.instance.Get("Announcement"), string.Format(Localization.instance.Get("ReviewReward"), gold), UINotice.Mode.YesNo);
				UINotice.instance.onClickYes = OnGoReview;
				
				// Setting the bit right after the prompt keeps it from showing again while the
				// flag stays set.
				ZombieServer.instance.eventFlag = ZombieServer.instance.eventFlag | 0x4;
			}
		}
		else
		{
			frameRecord.SetActive(true);
			frameNewRecord.SetActive(false);
			labelScore.text = acquiredScore.ToString();
			audioDefault.SetActive(true);
		}

		OwnedCharacter oc = ZombieServer.instance.GetOwendCharacter(ZombieServer.instance.selectedCharacter);
		if(oc != null)
		{
			labelLevleBonus.text = string.Format("{0}%", oc.level);
			labelGold.text = acquiredGold.ToString();
		}
	}
}
