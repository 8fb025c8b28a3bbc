/*
 * Refreshes the survival reward panel on RefreshSurvivalInfo. An arrow marks the current step,
 * success marks cover the earlier steps, and the local user's share of the total survival score
 * sets the contribution and gold labels.
 */
using UnityEngine;

public class UISurvivalDays : MonoBehaviour
{
	public UISprite[] arrows;
	public UISprite[] successes;
	
	public UILabel labelDay;
	public UILabel labelParts;
	public UILabel labelContribution;
	public UILabel labelGold;

	void OnEnable()
	{
		Messenger.AddListener("RefreshSurvivalInfo", UpdateUI);
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("RefreshSurvivalInfo", UpdateUI);
	}

	void UpdateUI()
	{
		int step = ZombieServer.instance.survivalStep;

		for(int i=0; i<arrows.Length; i++)
		{
			if(i == step)
			{
				arrows[i].gameObject.SetActive(true);
			}
			else
			{
				arrows[i].gameObject.SetActive(false);
			}
		}
		
		for(int i=0; i<successes.Length; i++)
		{
			if(i < step)
			{
				successes[i].gameObject.SetActive(true);
			}
			else
			{
				successes[i].gameObject.SetActive(false);
			}			
		}
				
		labelDay.text = string.Empty;
		if(step > 0)
			labelDay.text = string.Format(Localization.instance.Get("survivalRewardDay"), step*2);
			
		for(int i=0; i<ZombieServer.instance.survivalLeagueList.Count; i++)
		{
			if(ZombieServer.instance.localUser.user_id == ZombieServer.instance.survivalLeagueList[i].user_id)
			{	
				float rate = 0;	
				// The rate stays 0 when either score is zero, which also avoids dividing by zero;
				// a score of 250 out of a total of 1000 gives 25. If the local user is not in the
				// list, both labels keep their old text.
				if(ZombieServer.instance.survivalTotalScore > 0 && ZombieServer.instance.survivalLeagueList[i].score > 0)
					rate = Mathf.Clamp((float)ZombieServer.instance.survivalLeagueList[i].score / ZombieServer.instance.survivalTotalScore * 100f, 0f, 100f);
					
				labelContribution.text = string.Format(Localization.instance.Get("survivalRewardContribution"), rate);

				// The cast applies to rate before the multiplication, so a rate of 12.7 gives 12 *
				// 500 = 6000.
				labelGold.text = string.Format(Localization.instance.Get("survivalRewardGold"), (int)rate*500);
				break;
			}
		}
	}
}
