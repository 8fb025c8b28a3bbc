/*
 * Deactivates every GameObject in objects once, when this component starts.
 */
using UnityEngine;

public class DeactiveObject : MonoBehaviour
{
	public GameObject[] objects;
	
	private void Start()
	{
		for (int i = 0; i < objects.Length; i++)
		{
            objects[i].SetActive(false);
		}
	}
}
