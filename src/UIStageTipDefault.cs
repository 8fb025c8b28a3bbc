/*
 * On start, queues the default tooltips while playCount is below 5, then builds one tooltip for
 * the first unfinished daily mission and disables itself. The mission tooltip's icon follows the
 * same type rules as the stage mission display, with a character prefix for character missions.
 */
using UnityEngine;

public class UIStageTipDefault : MonoBehaviour {

	public Tooltip[] tooltips;

	void Start()
	{
		if(ZombieServer.instance.record.playCount < 5)
		{
			for(int i=0; i<tooltips.Length; i++)
			{
				Messenger<Tooltip>.Broadcast("AddToolTip", tooltips[i]);
			}
		}

		//숫자까지만 쓰는것이라 표기법이 문제가 되지않는다.
		for(int i=0; i<ZombieServer.instance.dailyMissionList.Count; i++)
		{
			DailyMissionInfo info = ZombieServer.instance.dailyMissionList[i];
            if (info.isComplete == false)
			{
				DailyMissionData data = GameData.dailyMissions[info.index];
				
				Tooltip tooltip = new Tooltip();
				// Ids 101 to 109 each map to a prefix, and some share one, such as 101 and 106;
				// any other id leaves the prefix empty.
				string character = string.Empty;
				
				switch(ZombieServer.instance.selectedCharacter)
				{
				case 101: 	character = "joe"; 	break;
				case 102: 	character = "sue"; 	break;
				case 103: 	character = "boo"; 	break;
				case 104: 	character = "king"; break;
				case 105: 	character = "na"; 	break;
				case 106: 	character = "joe"; 	break;
				case 107: 	character = "sue"; 	break;
				case 108: 	character = "king"; break;
				case 109: 	character = "in"; 	break;
				}
			
				switch(data.missionType)
				{
				case (int)MODE_TYPE.SCORE: 		tooltip.icon = "mission_score"; break;
				case (int)MODE_TYPE.KILL: 		tooltip.icon = "mission_kill"; break;
				case (int)MODE_TYPE.COMBO: 		tooltip.icon = "mission_combo"; break;
				
				case (int)CHAR_MISSION_MODE.JOE: 	tooltip.icon = character + "_101"; break;
				case (int)CHAR_MISSION_MODE.SUE: 	tooltip.icon = character + "_102"; break;
				case (int)CHAR_MISSION_MODE.BOO: 	tooltip.icon = character + "_103"; break;
				case (int)CHAR_MISSION_MODE.KING: 	tooltip.icon = character + "_104"; break;
				case (int)CHAR_MISSION_MODE.NA: 	tooltip.icon = character + "_105"; break;
				case (int)CHAR_MISSION_MODE.CLAIRE: tooltip.icon = character + "_106"; break;
				
				case (int)ASSIST_MISSION_MODE.STUN: 	tooltip.icon = "mission_stun"; break;
				case (int)ASSIST_MISSION_MODE.POWER: 	tooltip.icon = "mission_power"; break;
				case (int)ASSIST_MISSION_MODE.MONEY: 	tooltip.icon = "mission_gold"; break;
				}
				
				// textKey here holds the DailyMission header, a newline and then the DM entry for
				// the mission type with the target value filled in.
				tooltip.textKey = Localization.instance.Get("DailyMission")+"\n"+string.Format(Localization.instance.Get("DM"+data.missionType), data.missionValue);
				
				tooltip.showTime = 5.0f;
				
				Messenger<Tooltip>.Broadcast("AddToolTip", tooltip);
				// The break stops after the first unfinished mission, so at most one mission
				// tooltip is queued.
				break;
			}
		}
		
		this.enabled = false;
	}
}
