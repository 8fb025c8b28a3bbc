/*
 * Shows on the result screen the first daily mission not yet complete, or the localized Complete
 * text when none is left. Awake must run before Setup, because Setup reads the mission that Awake
 * picked.
 */
using UnityEngine;

public class UIResultDailyMission : MonoBehaviour
{
	public UILabel labelMission;
	public GameObject ing;
	public GameObject complete;

	DailyMissionInfo _info;
	DailyMissionData _data;

	void Awake()
	{
		//결과로 봐줄 목표가 있는지 모른다.
		for(int i=0; i<ZombieServer.instance.dailyMissionList.Count; i++)
		{
			if(ZombieServer.instance.dailyMissionList[i].isComplete == false)
			{
				_info = ZombieServer.instance.dailyMissionList[i];
				_data = GameData.dailyMissions[_info.index];

				break;
			}
		}

		if(_data != null)
		{
			labelMission.text = string.Format(Localization.instance.Get("DM"+_data.missionType),_data.missionValue);
		}
		else
		{
			labelMission.text = Localization.instance.Get("Complete");
		}
	}

	void Setup(int clearMission)
	{
		if(_data != null)
		{
			if(_data.index == clearMission)
			{
				complete.SetActive(true);
				// On a match the cleared index is also stored on the server object, and the
				// ClearDailyMission bit is ORed into eventFlag so that other bits keep their
				// values.
				ZombieServer.instance.cleardDailyMission = clearMission;
				ZombieServer.instance.eventFlag = ZombieServer.instance.eventFlag | (int)EventFlag.ClearDailyMission;
			}
			else
			{
				ing.SetActive(true);
			}
		}
	}

}
