using UnityEngine;

// Activates the objects when the object becomes active.
public class AutoActivate : MonoBehaviour
{
	public GameObject[] targets;
	/// <summary>
	/// Targets follow this object's active state, switching on with it and off with it; null
	/// entries are skipped.
	/// </summary>
	void OnEnable()
	{
		foreach(GameObject target in targets)
		{
			if(target != null)
			{
				target.SetActive(true);
			}
		}
	}
	
	void OnDisable()
	{
		foreach(GameObject target in targets)
		{
			if(target != null)
			{
				target.SetActive(false);
			}
		}
	}
}
