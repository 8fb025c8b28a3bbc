/*
 * Freezes Time.timeScale while enabled and restores 1 when disabled.
 */
using UnityEngine;

public class UIItemInventory : MonoBehaviour
{
	void OnEnable()
	{
		Time.timeScale = 0.0f;
	}
	
	void OnDisable()
	{
		Time.timeScale = 1.0f;
	}

	void DeactiveSelf()
	{
		gameObject.SetActive(false);
	}
}
