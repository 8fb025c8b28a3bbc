/*
 * On click, equips the linked InvEquipment with one item picked at random from the first
 * InvDatabase list, with a random quality and a level within the base item's range; it does
 * nothing without an equipment reference or when that list is empty.
 */
using UnityEngine;

/// <summary>
/// Very simple example script that shows how you can equip a random item from the database list.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick ()
    {
        if (equipment == null) return;

        // First we grab the list of items that the equipment allows
        // During the game you would likely have your own item database, and not use InvDatabase.
        System.Collections.Generic.List<InvBaseItem> itemList = InvDatabase.list[0].items;
        // An empty list has no valid index to pick, so the method stops here.
        if (itemList.Count == 0) return;

        int maxQuality = 12;

        // Random.Range(0, itemList.Count) will pick a random item within [0, itemList.Count-1] range
        int index = Random.Range(0, itemList.Count);
        InvBaseItem baseItem = itemList[index];
        // The item's list position is passed as its ID.
        InvGameItem item = new InvGameItem(index, baseItem);
        item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
        item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
        equipment.Equip(item);
    }
}
