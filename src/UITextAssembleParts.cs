/*
 * Writes the assembly parts cost from GameData into this object's label once, at Start.
 */
using UnityEngine;

public class UITextAssembleParts : MonoBehaviour 
{
	void Start () 
	{
        UILabel label = GetComponent<UILabel>();
        label.text = GameData.sentrygunAssemblyParts.ToString();
	}
}
