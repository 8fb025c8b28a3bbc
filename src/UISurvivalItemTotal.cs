/*
 * Fills a total-ranking row on top of the base photo and score: a nickname limited to 80 width, a
 * myColor tint for the local user, and localized point and rank text.
 */
using UnityEngine;

public class UISurvivalItemTotal : UISurvivalItem {
	public UILabel labelPoint;
	public UILabel labelRank;
	public Color myColor;
	
	void OnEnable() {
	}
	
	void OnDisable() {		
	}
	
	void Start() {
	}
	
	void Update() {
	}
	
	public override void UpdateUI(int rank, SurvivalPlayer info) {
		base.UpdateUI(rank, info);

		labelNickname.text = labelNickname.ReplacePrintSize(info.nickname, 80.0f);
		
		if (ZombieServer.instance.localUser.user_id == info.user_id) {
			spriteBackground.color = myColor;
		} else {
			spriteBackground.color = Color.white;			
		}
		
		// Each localized entry serves as a format pattern with one argument.
		labelPoint.text = string.Format(Localization.instance.Get("survivalPoint"), info.point);
		labelRank.text = string.Format(Localization.instance.Get("survivalRank"), rank);
	}
}
