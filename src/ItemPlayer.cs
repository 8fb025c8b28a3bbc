using UnityEngine;

using System.Xml.Serialization;

/// <summary>
/// 캐릭터 정보
/// </summary>
public class PlayerData {
	public int index;
	
	public string icon;
	
	public int health;
	
	public float turbo1;
	public float turbo2;
	
	/// <summary>
	/// 21 entries, one for each level from 0 to 20.
	/// </summary>
	public float[] attackSpeed = new float[21];
	public float[] moveSpeed = new float[21];
	public float[] stunTime = new float[21];
	public float[] powerTime = new float[21];
}

public class CharacterSpecialItem
{
    /// <summary>
    /// 아이템 프리팹 경로
    /// </summary>
    public string prefabPath;

    /// <summary>
    /// 스폰되기까지 걸리는 시간
    /// </summary>
    public float SpawnTime;
}

/// <summary>
/// 수에 특별 아이템 데이터
/// </summary>
public class InspectedSueItem : CharacterSpecialItem
{
    /// <summary>
    /// 골드 지급량
    /// </summary>
    public int GoldAmount;
}

/// <summary>
/// 킹에 특별 아이템 데이터
/// </summary>
public class InspectedKingItem : CharacterSpecialItem
{
    /// <summary>
    /// 최대 모을 수 있는 양(밑에 데이터의 영향을 받음)
    /// </summary>
    public int MaxCollection;

    /// <summary>
    /// Z컬렉션 최대 시간
    /// </summary>
    public float ZPackTime;

    /// <summary>
    /// Z컬렉션 발사체 데미지
    /// </summary>
    public float ZPackDamage;

    /// <summary>
    /// Z컬렉션 발사체 속도
    /// </summary>
    public float ZPackSpeed;
}

/// <summary>
/// 인오 특별 아이템 데이터
/// </summary>
public class AlviriaInItem : CharacterSpecialItem
{
    /// <summary>
    /// 최대 모을 수 있는 양(밑에 데이터의 영향을 받음)
    /// </summary>
    public int MaxCollection;

    /// <summary>
    /// 지급하는 쉴드 수치
    /// </summary>
    public float RecoveryShieldRatio;
}

/// <summary>
/// 조/수/부/인 무기 공유
/// </summary>
public class PlayerWeaponData {
	
	public enum level{
		max = 20,
	}
	
	public int index;
	
	public float reduceSpeed;
	public int maxLevel;
	//무기 레벨은 20레벨까지이므로 아래에 별도로 무기 레벨 20개 추가
	public int[] max = new int[4]; //공속/치명타/공격력/추가탄환수의 레벨은 합쳐서 총 20레벨까지
	public int[] critical = new int[21]; //치명타율
	public int[] damage = new int[21]; //공격력 증폭
	public int[] bullet = new int[21]; //탄 증폭
	public int[] bonus = new int[21]; //특수 능력
	
	/// <summary>
	/// 레벨값을 분리하여 리턴해 줍니다
	/// </summary>
	/// <param name="upgradeLevel">무기 레벨 값</param>
	public int[] CalculateLevel(int upgradeLevel){

		int[] curLevel = new int[4];
		
		//lev 0보다 클때만
		int curIndex = 0;
		int count = 0;
		while(count < upgradeLevel){
			if(curLevel[curIndex] < max[curIndex]){
				curLevel[curIndex]++;
				count++;
			}
			curIndex++;
			if(curIndex>=4){
				curIndex = 0;
			}
		}
		
		return curLevel;
	}
	
	/// <summary>
	/// Returns the next stat index, after the last increment, that is still below its cap, cycling
	/// from the stat just raised. Once every stat is capped it returns the index after the last one raised.
	/// </summary>
	public int CalculateLevelIndex(int upgradeLevel)
	{
		int[] curLevel = new int[4];
		
		//lev 0보다 클때만
		int  curIndex = 0;
		int  count = 0;
		while(count < upgradeLevel)
		{
			if(curLevel[curIndex] < max[curIndex]){
				curLevel[curIndex]++;
				count++;
			}
			
			curIndex++;
			if(curIndex>=4){
				curIndex = 0;
			}
			
			while(count < maxLevel && curLevel[curIndex] >= max[curIndex])
			{
				curIndex++;
				if(curIndex >= 4)
				{
					curIndex = 0;
				}
			}
		}
		
		return curIndex;
	}
	
	public string icon {
			get {				
				// The last digit of the index picks the icon suffix; digits 7 and up use the
				// shared "com" icon unless the character is 104, 108 or 109.
				int weaponSlot = index%10;
				string textIndex = weaponSlot.ToString();
				
				//조/수/부/인/나 무기
				if(weaponSlot>=7 && ZombieServer.instance.selectedCharacter != 104 && ZombieServer.instance.selectedCharacter != 108 && ZombieServer.instance.selectedCharacter != 109){
					return "com_10"+textIndex;
				}
				else{
					switch (ZombieServer.instance.selectedCharacter){
						case 101:
							return "joe_10"+textIndex;
						case 102:
							return "sue_10"+textIndex;
						case 103:
							return "boo_10"+textIndex;
						case 104:
							return "king_10"+textIndex;
						case 105:
							return "na_10"+textIndex;
						case 106:
							return "joe_10"+textIndex;
						case 107:
							return "sue_10"+textIndex;
						case 108:
							return "king_10"+textIndex;
						case 109:
							return "in_10"+textIndex;
						// Unknown characters fall back to the icon joe_101.
						default:
							return "joe_101";
					}
				}
			}
	}
}

#region SentrygunData
/// <summary>
/// 무기 데이터
/// </summary>
public class SentrygunData
{
	public enum level
	{
		max = 10,
	}
	
	public enum type
	{
		coolTime,
		hp,
		max,
	}
	
	public int index;  //index
	
	public string icon;
	public string prefab;
	
	/// <summary>
	/// Ten entries per stat, matching level.max.
	/// </summary>
	public float[] coolTime = new float[10];
	public float[] hp = new float[10];
}
#endregion

#region DailyMissionData
public class DailyMissionData
{
    public int index;
	public int missionType;
	public int missionValue;
	
	public int rewardType;
	public int rewardValue;
}
#endregion

public class SurvivalZoneData
{
	public string zone;
	public int basePoint;
}

/// <summary>
/// 보스 미션
/// </summary>
public class BossMission
{
    public int limitTime;
    public int bonus;
}

public class SurvivalPlayer
{
	public string user_id; 
	
	public string nickname;
	public string profile_image_url;
	
	public int score;
	public int point;
	public int rank;
}

/// <summary>
/// 유저가 보유한 무기 정보 저장 클래스
/// </summary>
public class OwnedWeapon
{
	public int index;
	public int upgradeLevel;

	public OwnedWeapon(int initIndex, int initLevel)
	{
		index = initIndex;
		upgradeLevel = initLevel;	
	}
}

/// <summary>
/// 유저가 보유한 소모품 정보 저장 클래스
/// </summary>
public class OwnedConsumable
{
	public int index;
	public int count;
	
	public OwnedConsumable(int initIndex, int initCount)
	{
		index = initIndex;
		count = initCount;
	}
}

/// <summary>
/// 유저가 보유한 캐릭터 정보 저장 클래스
/// </summary>
public class OwnedCharacter
{
	public int index;
	public int level;
	
	public OwnedCharacter(int initIndex, int initLevel)
	{
		index = initIndex;
		level = initLevel;
	}
}

public class OwnedSentrygun
{
	public int uniqueID;
	public int index;
	public int level;

	public OwnedSentrygun(int in_uniqueID, int in_index, int in_level)
	{
		uniqueID = in_uniqueID;
		index = in_index;
		level = in_level;
	}
}

/// <summary>
/// 플레이어 정보
/// </summary>
public class PlayerInfo
{
	public string user_id; 
	
	public string nickname;
	public string profile_image_url;
	
	public string hashed_talk_user_id;
	public bool message_blocked;
	
	public int point;
	public int lastweek_point;
	
	public string recv_time;
	
	public bool is_refusal;
    public bool sleeping;

    public string wakeup_time;
}

public class UserDetailInfo
{
    public int survivePoint;
    public int surviveRank;

    public PlayerRecord record = new PlayerRecord();
	public OwnedSentrygun sentrygun = new OwnedSentrygun(0, 0, 0);
	public OwnedCharacter charcter = new OwnedCharacter(0, 0);
}

public class PlayerRecord
{
	public int highScore;
	public int totalKill;
	public int maxCombo;
	
	public int playCount;
	public int totalGold;
}

public class MessageInfo
{ 
	public int message_id;
	public int mainType;
    public int subType;
	
	public string message;
	
	public string data;
	
	public string sender_id;
	public string receive_time;
}

/// <summary>
/// 감염 메세지 정보
/// </summary>
public class InfectionInfo
{
	public int infection_id;
	
	public string sender_id;
	public string message;
	
	public int character_index;
}

/// <summary>
/// 월드 미션 정보
/// </summary>
public class WorldMissionInfo
{
	public int clear;
	public int clear_count;
	public int current_count;
	public int my_count;
	public int remain_time;
	
	public int next_remain_time;//다음 패킷 날아오는 시간
}

/// <summary>
/// 일일 미션 정보
/// </summary>
public class DailyMissionInfo
{
	public int index;
    public bool isComplete;
}

/// <summary>
/// 공지사항 정보
/// </summary>
public class NoticeInfo
{
	public int type;
	public string content = string.Empty;
}
