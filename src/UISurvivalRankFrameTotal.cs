/*
 * Total ranking panel that refreshes its list, then shows the local user's own row in my, using
 * that user's league-list entry and rank.
 */
using UnityEngine;

public class UISurvivalRankFrameTotal : UISurvivalRankFrame {
	public UISurvivalItemTotal my;
	
	void Start() {
	}
	
	void Update() {
	}

	public override void UpdateUI() {
		base.UpdateUI();
		
		// If the user has no entry, my keeps its earlier content.
		for(int i=0;i < ZombieServer.instance.survivalLeagueList.Count;i++) {
			if (ZombieServer.instance.localUser.user_id == ZombieServer.instance.survivalLeagueList[i].user_id) {
				my.UpdateUI(ZombieServer.instance.survivalLeagueList[i].rank, ZombieServer.instance.survivalLeagueList[i]);
				break;
			}
		}		
	}
}
