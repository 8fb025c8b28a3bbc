/*
 * Shows the reward notice for a cleared daily mission, then passes on through NextEvent after OK.
 * When no mission is pending it passes on at once.
 */
using UnityEngine;

public class ShowNoticeDailyMission : MonoBehaviour {
    // Use this for initialization
    void Start() {
        if (ZombieServer.instance.cleardDailyMission > 0) {
            DailyMissionData mission = GameData.dailyMissions[ZombieServer.instance.cleardDailyMission];
            // The text key is DMReward followed by the reward type, formatted with the reward
            // value.
            UINotice.instance.Show(Localization.instance.Get("Announcement"), string.Format(Localization.instance.Get("DMReward" + mission.rewardType), mission.rewardValue), UINotice.Mode.OK);
            UINotice.instance.onClickOK = OnClickOK;
            // Reset so this reward is not announced again.
            ZombieServer.instance.cleardDailyMission = 0;
        }
        else {
            OnClickOK();
        }
    }

    void OnClickOK() {
        Destroy(this.gameObject);
        Messenger.Broadcast("NextEvent", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
