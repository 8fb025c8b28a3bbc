/*
 * Game-wide enums for modes, weapons, items, shop and event flags, missions and status codes; they
 * hold values only, with no behaviour.
 */
using UnityEngine;


public enum FireType
{
    Both = 0,
    Left,
    Right
}


public enum LobbyState
{
    Ranking = 0,
    Shop,
    Ready,
}

public enum GameMode
{
    Normal = 0,
    Gold,
    Hard,
    Survival,

    /// <summary>
    /// Test is 255, far from the sequential modes 0 to 3, so appending new modes will not collide
    /// with it.
    /// </summary>
    Test = 0xFF,
}

public enum AssistType
{
    None = 0,
    Level_1,
    Level_2,
    Level_3
}

public enum WeaponType
{
    WeaponBat 			= 0,
    WeaponPistol		= 1,
    WeaponDualPistol	= 2,
    WeaponRifle			= 3,
    WeaponShotgun		= 4,
    WeaponSnipergun 	= 5,
    WeaponMinigun		= 6,
    WeaponFlamegun		= 7,
    WeaponLasergun		= 8,
    WeaponShield		= 9,
    
    /// <summary>
    /// The ten base weapons take 0 to 9, and after them come two further groups, 10 to 12 and 13 to
    /// 22.
    /// </summary>
    WeaponBatKing 		= 10,
    WeaponShieldKing	= 11,
    WeaponShieldNa		= 12,
    
    WeaponBatIn 		= 13,
    WeaponPistolIn		= 14,
    WeaponDualPistolIn	= 15,
    WeaponShieldIn		= 16,
    WeaponShotgunIn		= 17,
    WeaponRifleIn		= 18,
    WeaponSnipergunIn 	= 19,
    WeaponMinigunIn		= 20,
    WeaponFlamegunIn	= 21,
    WeaponLasergunIn	= 22,
}

/// <summary>
/// Consumable keys start at 200001 and random consumable keys at 400001, so the two enums never
/// share a value, even where a name such as Revival or EMP appears in both.
/// </summary>
public enum ConsumableKey
{
    Shield			= 200001,
    Revival			= 200002,
    SlowCombo		= 200003,
    Bomb100			= 200004,
    EMP				= 200005,
    SentrygunCart	= 200006,
}

public enum RandomConsumableKey
{
    MinigunRate	= 400001,
    LasergunRate	= 400002,
    PowerRate  	= 400003,
    Gold   		= 400004,
    HP     		= 400005,
    Revival		= 400006,
    EMP			= 400007,
}

[System.Serializable]
public enum SurvivalRank
{
    league,		//리그 랭킹
    total,		//전체 랭킹
    max,		//최대!!
}

public enum ItemState
{
    Lock = 0,
    Buy,
    Sell,
    Upgrade,
    Complete,
    Equip,
    Equipped,
    UnEquip,
}

public enum StageTriggerEvent
{
    start_wave	= 0,
}

public enum MoveDirection
{
    back    = -1,
    none    = 0,
    forward = 1,    
}

public enum MessageSubType
{
    Disk = 0,
    Character,
    Consumable,
    Sentrygun,
    Gold,
    Cash,
    Weapon,
    SentrygunParts,
}

public enum ZBossAnimEvent
{
    anim_end	= 0,
    head_attack_angle,
    head_fire,
    
    /// <summary>
    /// max equals 3, the number of events before it, so it can size arrays indexed by this enum.
    /// </summary>
    max,
}

/// <summary>
/// Each member is a distinct bit, so RevivalItem and Relay together give 3.
/// </summary>
public enum RevivalFlag
{
    None 			= 0,
    RevivalItem 	= 1,
    Relay 			= 1 << 1,
}

/// <summary>
/// Each member is its own bit, from 1 up to 1 &lt;&lt; 7 (128), so several events fit in one value
/// and each can be tested with a bitwise AND.
/// </summary>
public enum EventFlag {
    None				= 0,
    LastWeekRanking		= 1,
    DailyCash			= 1 << 1,
    ReviewReward		= 1 << 2,    
    MainNotice			= 1 << 3,
    LastRankingReward	= 1 << 4,
    ClearDailyMission	= 1 << 5,
    PurchaseEvent		= 1 << 6,
    WakeupReward		= 1 << 7,
}

/// <summary>
/// This uses the same single-bit layout as EventFlag, reaching 1 &lt;&lt; 11, which is 2048.
/// </summary>
public enum SaleFlag {
    None				= 0,
    SaleProduct			= 1,
    Cash				= 1 << 1,
    GiantKing			= 1 << 2,
    TargetingPopup1		= 1 << 3,
    TargetingPopup2		= 1 << 4,
    TargetingPopup3		= 1 << 5,
    TargetingPopup4		= 1 << 6,
    SaleWeaponUpgrade	= 1 << 7,
    SaleCharacterLevelup= 1 << 8,
    Ballerina			= 1 << 9,
    KillerZap			= 1 << 10,
    WakeupEvent			= 1 << 11,
}

/// <summary>
/// All of these codes are negative, from -1 down to -5.
/// </summary>
public enum KakaoStatus
{
    UNREGISTERD_USER = -1,
    DEACTIVATED_USER = -2,
    NOT_FOUND = -3,
    INVITE_MESSAGE_BLOCKED = -4,
    EXCEED_INVITE_CHAT_LIMIT = -5,
}

// GameData.xml's DailyMission MissionType: 1-3 MODE_TYPE (Stage.AddStageScore), 11-16 weapon index % 100 + 10 (Zombie.cs), 21-23 MissionType (ItemBox*).
public enum MODE_TYPE
{
    SCORE = 1,
    KILL = 2,
    COMBO = 3,
}

public enum CHAR_MISSION_MODE
{
    JOE = 11,
    SUE = 12,
    BOO = 13,
    KING = 14,
    NA = 15,
    CLAIRE = 16,
}

public enum MissionType
{
    MT_CollectItemGold = 21,
    MT_CollectItemShock = 22,
    MT_CollectItemStun = 23,
}

/// <summary>
/// Values 21 to 23 match MissionType one for one: MONEY with gold, POWER with shock and STUN with
/// stun.
/// </summary>
public enum ASSIST_MISSION_MODE
{
    MONEY = 21,
    POWER = 22,
    STUN = 23,
}
