/*
 * Weapon pickup that shows a sprite matching the selected character and weapon type, and hands its
 * WeaponType to the picker through EquipWeapon. While enabled it listens for RelayEnd. It despawns
 * itself when the player's weaponList lacks this weapon's code.
 */
using UnityEngine;

public class ItemBoxWeapon : ItemBox
{
    public WeaponType type;

    private UISprite[] _sprites;

    public void OnEnable()
    {
        // This method replaces the base OnEnable for Unity's message, so the base reset has to be
        // called explicitly.
        base.OnEnable();
        Messenger.AddListener("RelayEnd", RelayEnd);
    }

    public void OnDisable()
    {
        Messenger.RemoveListener("RelayEnd", RelayEnd);
    }

    public override void Awake()
    {
        base.Awake();

        _sprites = box.GetComponentsInChildren<UISprite>();
        string header = string.Empty;
        // Characters 102 and 103 get their own prefix; every other id falls back to joe_.
        switch (ZombieServer.instance.selectedCharacter)
        {
            case 102:
                header = "sue_";
                break;
            case 103:
                header = "boo_";
                break;
            default:
                header = "joe_";
                break;
        }
        string spriteName = string.Empty;
        // E.g. character 103 with a shotgun gives boo_104. The flame, mini and laser guns use com_
        // sprites for every character, and an unlisted type leaves the name empty.
        switch (type)
        {
            case WeaponType.WeaponPistol:
                spriteName = header + "102";
                break;
            case WeaponType.WeaponShield:
                spriteName = header + "103";
                break;
            case WeaponType.WeaponShotgun:
                spriteName = header + "104";
                break;
            case WeaponType.WeaponRifle:
                spriteName = header + "105";
                break;
            case WeaponType.WeaponSnipergun:
                spriteName = header + "106";
                break;
            case WeaponType.WeaponFlamegun:
                spriteName = "com_107";
                break;
            case WeaponType.WeaponMinigun:
                spriteName = "com_108";
                break;
            case WeaponType.WeaponLasergun:
                spriteName = "com_109";
                break;
        }
        // Every UISprite under box gets the same name, and since Awake runs once per object, the
        // sprite keeps the character chosen when the box was created.
        for (int i = 0; i < _sprites.Length; ++i)
        {
            _sprites[i].spriteName = spriteName;
        }
    }

    public override void Pickup(GameObject target)
    {
        base.Pickup(target);

        target.SendMessage("EquipWeapon", type, SendMessageOptions.DontRequireReceiver);
    }

    private void RelayEnd()
    {
        string typeCode = string.Empty;
        switch (type)
        {
            case WeaponType.WeaponPistol:
                typeCode = "002";
                break;
            case WeaponType.WeaponShield:
                typeCode = "003";
                break;
            case WeaponType.WeaponShotgun:
                typeCode = "004";
                break;
            case WeaponType.WeaponRifle:
                typeCode = "005";
                break;
            case WeaponType.WeaponSnipergun:
                typeCode = "006";
                break;
            case WeaponType.WeaponFlamegun:
                typeCode = "007";
                break;
            case WeaponType.WeaponMinigun:
                typeCode = "008";
                break;
            case WeaponType.WeaponLasergun:
                typeCode = "009";
                break;
        }
        // E.g. a rifle yields 101005, the key checked in ZombieServer.instance.weaponList; an
        // unlisted type yields 101.
        int resultCode = int.Parse(string.Concat("101", typeCode));

        if (!ZombieServer.instance.weaponList.ContainsKey(resultCode))
        {
            selfDespawn();
        }
    }
}
