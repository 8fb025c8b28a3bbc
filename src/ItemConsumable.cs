/*
 * Plain data record holding a consumable index and a gold value.
 */
using System.Xml.Serialization;

public class ItemConsumable
{
    public int index;
    public int gold;
}
