/*
 * Forwards a tab index to tabRoot; it is ignored if nothing there handles SelectTab.
 */
using UnityEngine;

public class UIPurchase : MonoBehaviour
{
	public GameObject tabRoot;

	void SelectTab(int index)
	{
		tabRoot.SendMessage("SelectTab", index, SendMessageOptions.DontRequireReceiver);
	}
}
