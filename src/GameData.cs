/*
 * Loads the game's tuning and store tables from two XML files under Application.persistentDataPath
 * into static dictionaries and fields, then serves lookups from them. Load reads Product.xml for
 * store items and prices first, then GameData.xml for player, weapon, sentry gun, hit, mission and
 * zone data. Each section is parsed attribute by attribute into a new object, which is added under
 * its key. All state is static and shared by every caller. Until Load has filled the dictionaries,
 * each getter finds nothing and returns null, and after one full load the _isLoaded flag makes
 * later calls to Load return at once.
 */
using UnityEngine;
using System.IO;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

public static class GameData
{
    /// <summary>
    /// Set only after both files have been parsed in full; while it is false, the next call to Load
    /// runs the whole parse again.
    /// </summary>
    private static bool _isLoaded = false;

    /// <summary>
    /// Filled field by field in Load from the single SkipWaveInfo element under GameDatas.
    /// </summary>
    public static SkipWaveInfo skipWaveInfo;
    public static string gameDataUrl = string.Empty;
    public static string productUrl = string.Empty;

    public static int[] tableLevelUp = new int[20];
    /// <summary>
    /// Single values read from the one RandomConsumableBuy, SentrygunBuy and SentrygunAssembly
    /// elements of Product.xml; they stay 0 until Load runs.
    /// </summary>
    public static int randomConsumablePrice = 0;
    public static int sentrygunBuyGold = 0;
    public static int sentrygunBuyCrystal = 0;
    public static int sentrygunAssemblyParts= 0;

    /// <summary>
    /// Keyed by each entry's Index attribute. Load uses Add, so a repeated Index in a file makes
    /// Dictionary.Add throw and stops the load.
    /// </summary>
    public static Dictionary<int, ItemCharacter> itemCharacters = new Dictionary<int, ItemCharacter>();
    public static Dictionary<int, ItemWeapon> itemWeapons = new Dictionary<int, ItemWeapon>();
    public static Dictionary<int, ItemConsumable> itemConsumables = new Dictionary<int, ItemConsumable>();
    public static Dictionary<int, ItemGold> itemGolds = new Dictionary<int, ItemGold>();
    public static Dictionary<int, ItemCristal> itemCristals = new Dictionary<int, ItemCristal>();
    public static Dictionary<int, ItemDisk> itemDisks = new Dictionary<int, ItemDisk>();
    public static Dictionary<int, ItemRelayCharcter> itemRelayCharacters = new Dictionary<int, ItemRelayCharcter>();
    public static Dictionary<int, PlayerData> playerDatas = new Dictionary<int, PlayerData>();
    public static Dictionary<int, PlayerWeaponData> playerWeaponDatas = new Dictionary<int, PlayerWeaponData>();
    public static Dictionary<int, SentrygunData> sentrygunDatas = new Dictionary<int, SentrygunData>();
    /// <summary>
    /// Maps a reinforce Level to its Parts count, both read from SentrygunReinforce elements.
    /// </summary>
    public static Dictionary<int, int> sentrygunReinforceDatas = new Dictionary<int, int>();
    public static Dictionary<int, HitDecision> hitDecisions = new Dictionary<int, HitDecision>();
    public static Dictionary<int, DailyMissionData> dailyMissions = new Dictionary<int, DailyMissionData>();
    /// <summary>
    /// Keyed by the Zone text rather than by an integer index.
    /// </summary>
    public static Dictionary<string, SurvivalZoneData> survivalZones = new Dictionary<string, SurvivalZoneData>();
    public static Dictionary<string, int> constantInts = new Dictionary<string, int>();
    /// <summary>
    /// These four objects are created up front and overwritten in place by Load, so they are not
    /// null even when a file lacks their element.
    /// </summary>
    public static BossMission bossMission = new BossMission();
    public static InspectedSueItem inspectedSueItem = new InspectedSueItem();
    public static InspectedKingItem inspectedKingItem = new InspectedKingItem();
    public static AlviriaInItem alviriaInItem = new AlviriaInItem();

	public static void Load()
	{
        // The dictionaries are never cleared, so running the parse a second time would re-add
        // existing keys and throw.
        if (_isLoaded)
        {
            return;
        }

        // Both files are read from the per-app writable directory, so they must already be written
        // there before Load. A missing file makes the StreamReader constructor throw.
        string dataPath = Application.persistentDataPath + "/";

        StreamReader readerProduct = new StreamReader(dataPath + "Product.xml");
        XmlTextReader textReaderProduct = new XmlTextReader(readerProduct);
        // With no resolver, DTDs or external entities named in the file are not fetched while the
        // document loads.
        textReaderProduct.XmlResolver = null;
        XmlDocument docProduct = new XmlDocument();
        docProduct.Load(textReaderProduct);
        // After XmlDocument.Load the whole tree is in memory, so the stream can be closed before
        // any node is read.
        readerProduct.Close();

        // GetElementsByTagName matches elements anywhere in the document, never attributes. The
        // Gold and Crystal attributes on Character therefore do not end up in the Gold and Crystal
        // element lists read further down.
        XmlNodeList xmlNodeListCharacter = docProduct.GetElementsByTagName("Character");
        foreach (XmlNode node in xmlNodeListCharacter)
        {
            ItemCharacter character = new ItemCharacter();
            // If an attribute is missing, GetNamedItem returns null and .InnerText throws.
            // int.Parse here uses the device's current culture.
            character.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            character.crystal = int.Parse(node.Attributes.GetNamedItem("Crystal").InnerText);
            character.gold = int.Parse(node.Attributes.GetNamedItem("Gold").InnerText);

            // Attributes Lv1 to Lv20 fill upgrade[0] to upgrade[19]: the number in the attribute
            // name is one more than the array slot.
            for (int i = 0; i < 20; ++i)
            {
                character.upgrade[i] = int.Parse(node.Attributes.GetNamedItem("Lv" + (i + 1)).InnerText);
            }
            itemCharacters.Add(character.index, character);
        }

        XmlNodeList xmlNodeListWeapon = docProduct.GetElementsByTagName("Weapon");
        foreach (XmlNode node in xmlNodeListWeapon)
        {
            ItemWeapon weapon = new ItemWeapon();
            weapon.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            weapon.gold = int.Parse(node.Attributes.GetNamedItem("Gold").InnerText);
            for (int i = 0; i < 20; ++i)
            {
                weapon.upgrade[i] = int.Parse(node.Attributes.GetNamedItem("Lv" + (i + 1)).InnerText);
            }
            itemWeapons.Add(weapon.index, weapon);
        }

        XmlNodeList xmlNodeListConsumable = docProduct.GetElementsByTagName("Consumable");
        foreach (XmlNode node in xmlNodeListConsumable)
        {
            ItemConsumable consumable = new ItemConsumable();
            consumable.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            consumable.gold = int.Parse(node.Attributes.GetNamedItem("Gold").InnerText);
            itemConsumables.Add(consumable.index, consumable);
        }

        // The path is relative to the document, so the root element must be named Products.
        // Otherwise SelectSingleNode returns null and the next line throws.
        XmlNode xmlNodeRandomConsumableBuy = docProduct.SelectSingleNode("Products/RandomConsumableBuy");
        randomConsumablePrice = int.Parse(xmlNodeRandomConsumableBuy.Attributes.GetNamedItem("Gold").InnerText);

        // Crystal and Gold prices for one purchase come from the same SentrygunBuy element.
        XmlNode xmlNodeSentrygunBuy = docProduct.SelectSingleNode("Products/SentrygunBuy");
        sentrygunBuyCrystal = int.Parse(xmlNodeSentrygunBuy.Attributes.GetNamedItem("Crystal").InnerText);
        sentrygunBuyGold = int.Parse(xmlNodeSentrygunBuy.Attributes.GetNamedItem("Gold").InnerText);

        XmlNode xmlNodeSentrygunAssembly = docProduct.SelectSingleNode("Products/SentrygunAssembly");
        sentrygunAssemblyParts = int.Parse(xmlNodeSentrygunAssembly.Attributes.GetNamedItem("Parts").InnerText);

        // Level and Parts become a key/value pair. A repeated Level throws from Add, just as a
        // repeated Index does.
        XmlNodeList xmlNodeListSentrygunReinforce = docProduct.GetElementsByTagName("SentrygunReinforce");
        foreach (XmlNode node in xmlNodeListSentrygunReinforce)
        {
            int level = int.Parse(node.Attributes.GetNamedItem("Level").InnerText);
            int parts = int.Parse(node.Attributes.GetNamedItem("Parts").InnerText);

            sentrygunReinforceDatas.Add(level, parts);
        }

        XmlNodeList xmlNodeListCristal = docProduct.GetElementsByTagName("Crystal");
        foreach (XmlNode node in xmlNodeListCristal)
        {
            ItemCristal item = new ItemCristal();
            item.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            // StoreId is kept as raw text, unlike the numeric fields beside it.
            item.storeId = node.Attributes.GetNamedItem("StoreId").InnerText;
            item.gain = int.Parse(node.Attributes.GetNamedItem("Gain").InnerText);
            itemCristals.Add(item.index, item);
        }

        XmlNodeList xmlNodeListGold = docProduct.GetElementsByTagName("Gold");
        foreach (XmlNode node in xmlNodeListGold)
        {
            ItemGold item = new ItemGold();
            item.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            item.crystal = int.Parse(node.Attributes.GetNamedItem("Crystal").InnerText);
            item.gain = int.Parse(node.Attributes.GetNamedItem("Gain").InnerText);
            itemGolds.Add(item.index, item);
        }

        XmlNodeList xmlNodeListDisk = docProduct.GetElementsByTagName("Disk");
        foreach (XmlNode node in xmlNodeListDisk)
        {
            ItemDisk item = new ItemDisk();
            item.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            item.crystal = int.Parse(node.Attributes.GetNamedItem("Crystal").InnerText);
            item.gain = int.Parse(node.Attributes.GetNamedItem("Gain").InnerText);
            itemDisks.Add(item.index, item);
        }

        // The tag is matched literally, so the XML must use exactly the RelayCharcter spelling for
        // these entries to load.
        XmlNodeList xmlNodeListRelayCharacter = docProduct.GetElementsByTagName("RelayCharcter");
        foreach (XmlNode node in xmlNodeListRelayCharacter)
        {
            ItemRelayCharcter item = new ItemRelayCharcter();
            item.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            item.crystal = int.Parse(node.Attributes.GetNamedItem("Crystal").InnerText);
            item.gold = int.Parse(node.Attributes.GetNamedItem("Gold").InnerText);
            itemRelayCharacters.Add(item.index, item);
        }

        // GameData.xml is opened the same way as Product.xml, with its own reader and the resolver
        // turned off.
        StreamReader readerGameData = new StreamReader(dataPath + "GameData.xml");
        XmlTextReader textReaderGameData = new XmlTextReader(readerGameData);
        textReaderGameData.XmlResolver = null;
        XmlDocument docGameData = new XmlDocument();
        docGameData.Load(textReaderGameData);
        readerGameData.Close();

        XmlNodeList xmlNodeListPlayer = docGameData.GetElementsByTagName("Player");
        foreach (XmlNode node in xmlNodeListPlayer)
        {
            PlayerData player = new PlayerData();
            player.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            player.icon = node.Attributes.GetNamedItem("Icon").InnerText;
            player.health = int.Parse(node.Attributes.GetNamedItem("Health").InnerText);
            // Floats are parsed with the invariant culture, so a value like 1.5 reads the same on
            // devices whose locale writes decimals with a comma.
            player.turbo1 = float.Parse(node.Attributes.GetNamedItem("Turbo1").InnerText, CultureInfo.InvariantCulture);
            player.turbo2 = float.Parse(node.Attributes.GetNamedItem("Turbo2").InnerText, CultureInfo.InvariantCulture);

            // Player levels run from Lv0 to Lv20, 21 entries, unlike the Lv1-based item tables.
            // Each is a comma list of four floats in a fixed order: attack speed, move speed, stun
            // time, power time. For example, Lv3="1.2,4.5,0.8,2" sets index 3 of all four arrays,
            // and fewer than four parts makes the indexing throw.
            for (int i = 0; i < 21; ++i)
            {
                string element = node.Attributes.GetNamedItem("Lv" + i).InnerText;
                string[] splits = element.Split(',');

                player.attackSpeed[i] = float.Parse(splits[0], CultureInfo.InvariantCulture);
                player.moveSpeed[i] = float.Parse(splits[1], CultureInfo.InvariantCulture);
                player.stunTime[i] = float.Parse(splits[2], CultureInfo.InvariantCulture);
                player.powerTime[i] = float.Parse(splits[3], CultureInfo.InvariantCulture);
            }

            playerDatas.Add(player.index, player);
        }

        XmlNodeList xmlNodeListPlayerWeapon = docGameData.GetElementsByTagName("PlayerWeapon");
        foreach (XmlNode node in xmlNodeListPlayerWeapon)
        {
            PlayerWeaponData data = new PlayerWeaponData();
            data.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            data.reduceSpeed = float.Parse(node.Attributes.GetNamedItem("ReduceSpeed").InnerText, CultureInfo.InvariantCulture);

            // Max holds four digit characters, and subtracting '0' from each gives its digit
            // value. For Max="2311" the slots become 2, 3, 1, 1 and maxLevel grows by 7.
            string max = node.Attributes.GetNamedItem("Max").InnerText;
            for (int i = 0; i < 4; ++i)
            {
                data.max[i] = max[i] - '0';
                data.maxLevel += data.max[i];
            }

            // The bound is maxLevel + 1, so Lv0 through Lv{maxLevel} are read inclusive: eight
            // attributes when maxLevel is 7. Each holds four comma-separated ints for critical,
            // damage, bullet and bonus.
            for (int i = 0; i < data.maxLevel + 1; ++i)
            {
                string element = node.Attributes.GetNamedItem("Lv" + i).InnerText;
                string[] splits = element.Split(',');

                data.critical[i] = int.Parse(splits[0]);
                data.damage[i] = int.Parse(splits[1]);
                data.bullet[i] = int.Parse(splits[2]);
                data.bonus[i] = int.Parse(splits[3]);
            }

            playerWeaponDatas.Add(data.index, data);
        }

        XmlNodeList xmlNodeListSentrygun = docGameData.GetElementsByTagName("Sentrygun");
        foreach (XmlNode node in xmlNodeListSentrygun)
        {
            SentrygunData data = new SentrygunData();
            data.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            data.icon = node.Attributes.GetNamedItem("Icon").InnerText;
            data.prefab = node.Attributes.GetNamedItem("Prefab").InnerText;

            // Sentry gun levels Lv1 to Lv10 go to slots 0 to 9. A value with fewer than two comma
            // parts, such as an empty string that splits into one element, is skipped and leaves
            // that slot as the arrays already hold it.
            for (int i = 0; i < 10; ++i)
            {
                string element = node.Attributes.GetNamedItem("Lv" + (i + 1)).InnerText;
                string[] splits = element.Split(',');

                if (splits.Length >= 2)
                {
                    data.coolTime[i] = float.Parse(splits[0], CultureInfo.InvariantCulture);
                    data.hp[i] = float.Parse(splits[1], CultureInfo.InvariantCulture);
                }

            }

            sentrygunDatas.Add(data.index, data);
        }

        // For this path to match, the root of GameData.xml must be named GameDatas.
        XmlNode xmlNodeSkipWave = docGameData.SelectSingleNode("GameDatas/SkipWaveInfo");
        skipWaveInfo.waveName = xmlNodeSkipWave.Attributes.GetNamedItem("WaveName").InnerText;
        skipWaveInfo.gold = int.Parse(xmlNodeSkipWave.Attributes.GetNamedItem("Gold").InnerText);
        skipWaveInfo.point = int.Parse(xmlNodeSkipWave.Attributes.GetNamedItem("Point").InnerText);


        
        XmlNodeList xmlNodeListHitDecision = docGameData.GetElementsByTagName("HitDecision");
        foreach (XmlNode node in xmlNodeListHitDecision)
        {
            HitDecision item = new HitDecision();
            item.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            // The Layer text is stored unparsed in parsingTargetLayers.
            item.parsingTargetLayers = node.Attributes.GetNamedItem("Layer").InnerText;
            item.range = float.Parse(node.Attributes.GetNamedItem("Range").InnerText, CultureInfo.InvariantCulture);
            item.count = int.Parse(node.Attributes.GetNamedItem("Count").InnerText);
            item.offset = float.Parse(node.Attributes.GetNamedItem("Offset").InnerText, CultureInfo.InvariantCulture);
            item.damage = int.Parse(node.Attributes.GetNamedItem("Damage").InnerText);
            item.bounce = float.Parse(node.Attributes.GetNamedItem("Bounce").InnerText, CultureInfo.InvariantCulture);
            // Enum.Parse needs the text to name a member of the enum with matching case, or give
            // its number. Any other text throws ArgumentException.
            item.direction = (HitDecision.Direction)System.Enum.Parse(typeof(HitDecision.Direction), node.Attributes.GetNamedItem("Direction").InnerText);
            item.hitSound = node.Attributes.GetNamedItem("HitSound").InnerText;
            item.hitType = (HitDecision.HitType)System.Enum.Parse(typeof(HitDecision.HitType), node.Attributes.GetNamedItem("HitType").InnerText);

            hitDecisions.Add(item.index, item);
        }
        

        XmlNodeList xmlNodeListDailyMission = docGameData.GetElementsByTagName("DailyMission");
        foreach (XmlNode node in xmlNodeListDailyMission)
        {
            DailyMissionData data = new DailyMissionData();
            data.index = int.Parse(node.Attributes.GetNamedItem("Index").InnerText);
            data.missionType = int.Parse(node.Attributes.GetNamedItem("MissionType").InnerText);
            data.missionValue = int.Parse(node.Attributes.GetNamedItem("MissionValue").InnerText);
            data.rewardType = int.Parse(node.Attributes.GetNamedItem("RewardType").InnerText);
            data.rewardValue = int.Parse(node.Attributes.GetNamedItem("RewardValue").InnerText);

            dailyMissions.Add(data.index, data);
        }

        XmlNodeList xmlNodeListConstantInt = docGameData.GetElementsByTagName("ConstantInt");

        foreach (XmlNode node in xmlNodeListConstantInt)
        {
            // Keys here are strings taken straight from the Key attribute; a repeated Key throws
            // from Add.
            constantInts.Add(node.Attributes.GetNamedItem("Key").InnerText, int.Parse(node.Attributes.GetNamedItem("Value").InnerText));
        }

        XmlNodeList xmlNodeListSurvivalZone = docGameData.GetElementsByTagName("SurvivalZone");
        foreach (XmlNode node in xmlNodeListSurvivalZone)
        {
            SurvivalZoneData survivalZone = new SurvivalZoneData();
            survivalZone.zone = node.Attributes.GetNamedItem("Zone").InnerText;
            survivalZone.basePoint = int.Parse(node.Attributes.GetNamedItem("BasePoint").InnerText);
            survivalZones.Add(survivalZone.zone, survivalZone);
        }

        XmlNodeList xmlNodeListBossMission = docGameData.GetElementsByTagName("BossMission");
        // Every BossMission element writes into the same object, so when there are several, the
        // last one's values remain. With none, bossMission keeps the values it was constructed
        // with.
        foreach (XmlNode node in xmlNodeListBossMission)
        {
            bossMission.limitTime = int.Parse(node.Attributes.GetNamedItem("LimitSec").InnerText);
            bossMission.bonus = int.Parse(node.Attributes.GetNamedItem("BonusPerSec").InnerText);
        }

        // As with BossMission, later elements overwrite earlier ones in the shared
        // inspectedSueItem.
        XmlNodeList xmlNodeListInspectedSueItem = docGameData.GetElementsByTagName("InspectedSueItem");
        foreach (XmlNode node in xmlNodeListInspectedSueItem)
        {
            inspectedSueItem.prefabPath = node.Attributes.GetNamedItem("Prefab").InnerText;
            inspectedSueItem.SpawnTime = float.Parse(node.Attributes.GetNamedItem("SpawnTime").InnerText, CultureInfo.InvariantCulture);
            inspectedSueItem.GoldAmount = int.Parse(node.Attributes.GetNamedItem("GoldAmount").InnerText);
        }

        XmlNodeList xmlNodeListInspectedKingItem = docGameData.GetElementsByTagName("InspectedKingItem");
        foreach (XmlNode node in xmlNodeListInspectedKingItem)
        {
            inspectedKingItem.prefabPath = node.Attributes.GetNamedItem("Prefab").InnerText;
            inspectedKingItem.SpawnTime = float.Parse(node.Attributes.GetNamedItem("SpawnTime").InnerText, CultureInfo.InvariantCulture);
            inspectedKingItem.MaxCollection = int.Parse(node.Attributes.GetNamedItem("MaxCollection").InnerText);
            inspectedKingItem.ZPackTime = float.Parse(node.Attributes.GetNamedItem("ZPackTime").InnerText, CultureInfo.InvariantCulture);
            inspectedKingItem.ZPackDamage = float.Parse(node.Attributes.GetNamedItem("ZPackDamage").InnerText, CultureInfo.InvariantCulture);
            inspectedKingItem.ZPackSpeed = float.Parse(node.Attributes.GetNamedItem("ZPackSpeed").InnerText, CultureInfo.InvariantCulture);

        }

        // The ShieldRecoveryRatio attribute feeds the RecoveryShieldRatio field; the two names
        // differ in word order.
        XmlNodeList xmlNodeListAlviriaInItem = docGameData.GetElementsByTagName("AlviriaInItem");
        foreach (XmlNode node in xmlNodeListAlviriaInItem)
        {
            alviriaInItem.prefabPath = node.Attributes.GetNamedItem("Prefab").InnerText;
            alviriaInItem.SpawnTime = float.Parse(node.Attributes.GetNamedItem("SpawnTime").InnerText, CultureInfo.InvariantCulture);
            alviriaInItem.MaxCollection = int.Parse(node.Attributes.GetNamedItem("MaxCollection").InnerText);
            alviriaInItem.RecoveryShieldRatio = float.Parse(node.Attributes.GetNamedItem("ShieldRecoveryRatio").InnerText, CultureInfo.InvariantCulture);
        }

        // Reached only after every section above parsed without throwing.
        _isLoaded = true;
        Debug.Log("GameData.Load()");
    }

    /// <summary>
    /// Each getter checks ContainsKey first, so an unknown index, or any call before Load, returns
    /// null instead of the KeyNotFoundException the indexer would throw. Callers must handle null.
    /// </summary>
    public static ItemCharacter GetItemCharacter(int index)
    {
        if (itemCharacters.ContainsKey(index))
        {
            return itemCharacters[index];
        }

        return null;
    }

    public static ItemWeapon GetItemWeapon(int index)
    {
        if (itemWeapons.ContainsKey(index))
        {
            return itemWeapons[index];
        }

        return null;
    }

    public static ItemConsumable GetItemConsumable(int index)
    {
        if (itemConsumables.ContainsKey(index))
        {
            return itemConsumables[index];
        }

        return null;
    }

    public static ItemGold GetItemGold(int index)
    {
        if (itemGolds.ContainsKey(index))
        {
            return itemGolds[index];
        }

        return null;
    }

    public static ItemCristal GetItemCristal(int index)
    {
        if (itemCristals.ContainsKey(index))
        {
            return itemCristals[index];
        }

        return null;
    }

    public static ItemDisk GetItemDisk(int index)
    {
        if (itemDisks.ContainsKey(index))
        {
            return itemDisks[index];
        }

        return null;
    }

    public static ItemRelayCharcter GetItemRelayCharacter(int index)
    {
        if (itemRelayCharacters.ContainsKey(index))
        {
            return itemRelayCharacters[index];
        }

        return null;
    }

    /// <summary>
    /// Returns the PlayerData stored by Load for this Index, or null when none was loaded.
    /// </summary>
    public static PlayerData GetPlayerData(int index)
    {
        if (playerDatas.ContainsKey(index))
        {
            return playerDatas[index];
        }

        return null;
    }

    public static HitDecision GetHitDecision(int index)
    {
        if (hitDecisions.ContainsKey(index))
        {
            return hitDecisions[index];
        }

        return null;
    }

    public static PlayerWeaponData GetPlayerWeaponData(int index)
    {
        if (playerWeaponDatas.ContainsKey(index))
        {
            return playerWeaponDatas[index];
        }

        return null;
    }

    /// <summary>
    /// Same null-on-miss lookup over sentrygunDatas. The result is the instance held in the
    /// dictionary, so changes made to it are seen by every later caller.
    /// </summary>
    public static SentrygunData GetSentrygunData(int index)
    {
        if (sentrygunDatas.ContainsKey(index))
        {
            return sentrygunDatas[index];
        }

        return null;
    }
}
