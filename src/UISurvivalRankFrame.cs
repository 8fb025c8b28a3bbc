/*
 * Ranking panel that forwards scroll resets and refreshes to its list.
 */
using UnityEngine;

public class UISurvivalRankFrame : MonoBehaviour {
	public UISurvivalList list;
	
	void Start() {
	}
	
	void Update() {
	}
	
	public void ResetPosition() {
		list.ResetPosition();
	}
	
	public virtual void UpdateUI() {
		list.RefreshSurvivalInfo();
	}
}
