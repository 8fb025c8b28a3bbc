/*
 * Plain data records for exchange entries, holding an index with crystal and gain amounts, and a
 * store identifier for one type.
 */
using System.Xml.Serialization;

public class ItemGold
{
	public int index;
    public int crystal;
    public int gain;
}

public class ItemDisk
{
    public int index;
    public int crystal;
    public int gain;
}

public class ItemCristal
{
	public int index;
	public int gain;
	public string storeId;
}
