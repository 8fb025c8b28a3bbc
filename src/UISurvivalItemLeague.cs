/*
 * Fills a league ranking row. The base class sets the photo and score, and this class adds a
 * width-limited nickname, a highlighted background for the local user, and a rank icon or number.
 */
using UnityEngine;

public class UISurvivalItemLeague : UISurvivalItem {
	public UISprite spriteRank;
	public UILabel labelRank;
	public UILabel labelContribution;
	
	void Start() {
	}
	
	void Update() {
	}
	
	public override void UpdateUI(int rank, SurvivalPlayer info) {
		base.UpdateUI(rank, info);
		
		labelNickname.text = labelNickname.ReplacePrintSize(info.nickname, 138.0f);
		
		if (ZombieServer.instance.localUser.user_id == info.user_id) {
			spriteBackground.spriteName = "bg_ranking_me";
		} else {
			spriteBackground.spriteName = "bg_ranking";
		}
		
		if (rank <= 3) {
			labelRank.gameObject.SetActive(false);
			spriteRank.gameObject.SetActive(true);
			spriteRank.spriteName = "rank_" + rank;
		} else {
			spriteRank.gameObject.SetActive(false);
			labelRank.gameObject.SetActive(true);
			labelRank.text = rank.ToString();				
		}
		
		// The share is the score divided by survivalTotalScore, times 100, clamped to 0–100. For
		// example, 250 of 1000 shows 25.0%. The zero checks avoid dividing by zero.
		if (ZombieServer.instance.survivalTotalScore > 0 && info.score > 0 ) {
			labelContribution.text = string.Format("{0:0.0}%",Mathf.Clamp((float)_info.score / ZombieServer.instance.survivalTotalScore * 100f, 0f, 100f));
		} else {			
			labelContribution.text = "0.0%";
		}
	}
}
