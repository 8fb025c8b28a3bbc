// Stand-in for the NGUI 2.x example inventory classes (InvBaseItem, InvGameItem, InvDatabase, InvEquipment, UIItemSlot).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public int id16;
	public string name = "";
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Damaged, Worn, Plain, Sturdy, Fine, Improved, Superior, Rare, Epic, Legendary, Mythic }

	public readonly int itemID;
	public readonly InvBaseItem baseItem;
	public Quality quality = Quality.Plain;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		itemID = id;
		baseItem = bi;
	}

	public string name { get { return (baseItem != null) ? quality + " " + baseItem.name : null; } }
}

// An item database; an item's 32-bit id is (databaseID << 16) | id16.
public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> mList = new List<InvDatabase>();
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	public static InvDatabase[] list
	{
		get
		{
			mList.RemoveAll(delegate(InvDatabase d) { return d == null; });
			return mList.ToArray();
		}
	}

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	public static InvBaseItem FindByID(int id32)
	{
		foreach (InvDatabase db in list)
		{
			if (db.databaseID != (id32 >> 16)) continue;
			foreach (InvBaseItem item in db.items) if (item.id16 == (id32 & 0xFFFF)) return item;
		}
		return null;
	}
}

// One item per slot.
public class InvEquipment : MonoBehaviour
{
	InvGameItem[] mItems = new InvGameItem[8];

	public InvGameItem Equip(InvGameItem item)
	{
		return (item != null && item.baseItem != null) ? Replace(item.baseItem.slot, item) : item;
	}

	// Puts item in the slot and gives back what was there; an item of another slot kind is handed back.
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem != null && item.baseItem.slot != slot)) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		if (item != null) Debug.Log(name + " equips " + item.name + " (level " + item.itemLevel + ") in " + slot);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		return (slot == InvBaseItem.Slot.None) ? null : mItems[(int)slot];
	}
}

// A slot the user taps: the item in hand goes into the slot and what was there comes into hand.
public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem mHeld;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void OnClick()
	{
		mHeld = Replace(mHeld);
	}

	void Update()
	{
		if (label != null)
		{
			InvGameItem item = observedItem;
			label.text = (item != null) ? item.name : "";
		}
	}
}
