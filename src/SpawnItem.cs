/*
 * Serializable key and ratio pair that can be edited in the Unity inspector.
 */
using UnityEngine;
using System;

[Serializable]
public class SpawnItem
{
	public string key;
    public int ratio;
}
