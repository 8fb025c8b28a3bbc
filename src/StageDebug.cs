/*
 * Empty MonoBehaviour holding a floatingText reference; none of its lifecycle hooks do any work.
 */
using UnityEngine;

public class StageDebug : MonoBehaviour
{
	public GameObject floatingText;

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}
}
