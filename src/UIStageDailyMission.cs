/*
 * Tracks the first unfinished daily mission during a stage. Start picks that mission, sets an icon
 * by mission type and shows zero out of the target, or hides the object when no mission is left.
 * UpdateMission messages then move the progress until the target is reached, after which the text
 * stays fixed.
 */
using UnityEngine;

public class UIStageDailyMission : MonoBehaviour
{
	public UISprite icon;
	public UILabel labelProgress;
	public UITweener tweenComplete;
	public GameObject succeed;
	
	DailyMissionInfo _info;
	DailyMissionData _data;
    
	void OnEnable()
	{
		Messenger<int>.AddListener("UpdateMission", UpdateMission);
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener("UpdateMission", UpdateMission);
	}
			
	void Start()
	{
		//숫자까지만 쓰는것이라 표기법이 문제가 되지않는다.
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
			// The character prefix comes from the selected character id and is used only by the
			// character mission icons. Ids 101 and 106 both give joe, and any other id leaves the
			// prefix empty.
			string character = string.Empty;
			switch(ZombieServer.instance.selectedCharacter)
			{
				case 101: 	character = "joe"; 	break;
				case 102: 	character = "sue"; 	break;
				case 103: 	character = "boo"; 	break;
				case 104: 	character = "king"; break;
				case 105: 	character = "na"; 	break;
				case 106: 	character = "joe"; 	break;
			}
		
			switch(_data.missionType)
			{
				case (int)MODE_TYPE.SCORE: icon.spriteName = "mission_score"; break;
				case (int)MODE_TYPE.KILL: icon.spriteName = "mission_kill"; break;
				case (int)MODE_TYPE.COMBO: icon.spriteName = "mission_combo"; break;
				
				// A character mission icon joins the selected character's prefix to the mission
				// character's id, so selecting 102 for a JOE mission gives sue_101.
				case (int)CHAR_MISSION_MODE.JOE: 	icon.spriteName = character + "_101"; break;
				case (int)CHAR_MISSION_MODE.SUE: 	icon.spriteName = character + "_102"; break;
				case (int)CHAR_MISSION_MODE.BOO: 	icon.spriteName = character + "_103"; break;
				case (int)CHAR_MISSION_MODE.KING: 	icon.spriteName = character + "_104"; break;
				case (int)CHAR_MISSION_MODE.NA: 	icon.spriteName = character + "_105"; break;
				case (int)CHAR_MISSION_MODE.CLAIRE: icon.spriteName = character + "_106"; break;
				
				case (int)ASSIST_MISSION_MODE.STUN: icon.spriteName = "mission_stun"; break;
				case (int)ASSIST_MISSION_MODE.POWER: icon.spriteName = "mission_power"; break;
				case (int)ASSIST_MISSION_MODE.MONEY: icon.spriteName = "mission_gold"; break;
			}

			labelProgress.text = "0/[00D8FF]" + _data.missionValue;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	void UpdateMission(int value)
	{
		//미션의 값이 Over 되는 사항을 제거한다.
		if(succeed.activeSelf == false)
		{
			// Values past the target are clamped, so with a target of 30 a value of 42 shows 30 of
			// 30 and activates succeed, which then blocks any later update.
			if(value >= _data.missionValue)
			{
				succeed.SetActive(true);
				value = _data.missionValue;

				tweenComplete.Play(true);
			}
			
			labelProgress.text = value + "/[00D8FF]" + _data.missionValue;
		}
	}
}
