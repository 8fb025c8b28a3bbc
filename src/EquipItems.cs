/*
 * Runs once on start: each configured item ID is resolved through InvDatabase, turned into an
 * InvGameItem with a random quality and a level inside the base item's range, and equipped on this
 * object's InvEquipment, which is added if absent; the component then removes itself.
 */
using UnityEngine;

/// <summary>
/// Very simple script that adds the specified items on start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    /// <summary>
    /// IDs are looked up with InvDatabase.FindByID; a null or empty array equips nothing, and an ID
    /// that does not resolve only logs a warning and is skipped.
    /// </summary>
    public int[] itemIDs;

    void Start ()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment equipment = GetComponent<InvEquipment>();
            if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

            // Random.Range with int arguments excludes the upper bound, so the cast quality runs
            // from 0 to 11.
            int maxQuality = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int itemID = itemIDs[i];
                InvBaseItem baseItem = InvDatabase.FindByID(itemID);

                if (baseItem != null)
                {
                    InvGameItem item = new InvGameItem(itemID, baseItem);
                    item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
                    item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
                    equipment.Equip(item);
                }
                else Debug.LogWarning("Can't resolve the item ID of " + itemID);
            }
        }
        // Reached on every path, so this component is removed even when nothing was equipped.
        Destroy(this);
    }
}
