/*
 * Gold pickup whose amount is read from GameData.inspectedSueItem on Start.
 */
using UnityEngine;

public class ItemBoxSpecialGold : ItemBoxGold
{
    private void Start()
    {
        gold = GameData.inspectedSueItem.GoldAmount;
    }
}
