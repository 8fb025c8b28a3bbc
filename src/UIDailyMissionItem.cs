/*
 * Sets up one daily-mission row once, at Start. A row is revealed only if it is the first one or
 * the mission before it is complete. A revealed row shows localized mission and reward text and
 * either a progress or a complete marker.
 */
using UnityEngine;

public class UIDailyMissionItem : MonoBehaviour {

	public UILabel		labelMission;
	public UILabel		labelReward;
	public GameObject	showState;
	public GameObject	hideState;
	public GameObject	progress;
	public GameObject	complete;

	public int			index;

	private void Start() {
		DailyMissionInfo info = ZombieServer.instance.dailyMissionList[index];
		if (index == 0) {
			showState.SetActive(true);
			hideState.SetActive(false);
		} else {
			// For index 2, mission 1 must be complete or the row stays hidden.
			DailyMissionInfo prev = ZombieServer.instance.dailyMissionList[index - 1];
			if (prev.isComplete) {
				showState.SetActive(true);
				hideState.SetActive(false);
			} else {
				showState.SetActive(false);
				hideState.SetActive(true);
			}
		}

		if (showState.activeSelf) {
			DailyMissionData data = GameData.dailyMissions[info.index];

			labelMission.text = string.Format(Localization.instance.Get("DM" + data.missionType), data.missionValue);
			labelReward.text = string.Format(Localization.instance.Get("DMR" + data.rewardType), data.rewardValue);
			
			if (info.isComplete) {
				progress.SetActive(false);
				complete.SetActive(true);
			} else {
				progress.SetActive(true);
				complete.SetActive(false);
			}
		}
	}
}
