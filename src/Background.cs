using UnityEngine;
using System.Collections.Generic;

public class Background : MonoBehaviour
{
	private MeshRenderer _mr;
	
	// Assigns the messages.
	void OnEnable ()
	{
		Messenger.AddListener("PlayChangeBackground", PlayChangeBackground);
		Messenger.AddListener("StopChangeBackground", StopChangeBackground);
	}
	
	// Removes the messages.
	void OnDisable ()
	{
		Messenger.RemoveListener("PlayChangeBackground", PlayChangeBackground);
		Messenger.RemoveListener("StopChangeBackground", StopChangeBackground);
	}
	
	// Resources List
	List<Texture> textureList = new List<Texture>();
	
	void Awake ()
	{
		_mr = GetComponent<MeshRenderer>();
		
		for(int i = 0 ; i < _mr.materials.Length ; i++)
		{
			// Reading materials makes per-renderer instances, so the textures saved here come from
			// those copies.
			textureList.Add(_mr.materials[i].mainTexture);
		}
	}
	
	// The method switches the texture of the materials to a black texture.
	void PlayChangeBackground ()
	{
		for(int i = 0 ; i < _mr.sharedMaterials.Length; i++)
		{
			// This writes to shared materials, so every renderer using these materials turns black
			// too.
			_mr.sharedMaterials[i].mainTexture = Resources.Load("Texture/black", typeof(Texture)) as Texture;
		}
	}
	
	// The method returns the textrue of the materials to the orginal ones.
	void StopChangeBackground ()
	{
		for(int i = 0 ; i < _mr.sharedMaterials.Length; i++)
		{
			// Restoring by index assumes sharedMaterials keeps the same count and order as the
			// materials saved in Awake.
			_mr.sharedMaterials[i].mainTexture = textureList[i];
		}
	}
}
