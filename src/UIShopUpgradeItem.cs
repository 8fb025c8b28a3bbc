/*
 * Draws one upgrade bar of empty and filled slots.
 */
using UnityEngine;

public class UIShopUpgradeItem : MonoBehaviour
{
	public GameObject[] empty;
	public GameObject[] full;
	
	// level from 0
	public void Setup(int max, int current)
	{
		for (int i = 0; i < empty.Length; ++i)
		{
			// Shows max empty slots; full needs at least as many entries as empty.
			empty[i].SetActive(i < max);
			
			// A current above max leaves the filled slots as they were.
			if (current <= max)
			{
				full[i].SetActive(i < current);
			}
		}
	}
}
