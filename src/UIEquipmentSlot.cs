/*
 * Binds an item slot to one slot of an InvEquipment: the shown item is read from that slot, and
 * replacements go through the equipment. With no equipment set, nothing is shown and Replace hands
 * back the given item unchanged.
 */
using UnityEngine;

/// <summary>
/// Very simple script that lets you replicate an equipment slot -- like a head slot, or a weapon slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment; // Slot owner
	public InvBaseItem.Slot slot; // Slot type

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
