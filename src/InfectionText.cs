/*
 * A name, message and profile photo label that floats three units above a target and destroys
 * itself once the target is gone. Setup fills the texts and starts an optional photo download.
 */
using UnityEngine;
using System.Collections;

public class InfectionText : MonoBehaviour {
	[HideInInspector] public Transform cachedTransform;
	[HideInInspector] public Transform target;

	public UILabel labelName;
	public UILabel labelMessage;
	public UITexture photo;
	
	Camera _worldCamera = null;
	Camera _guiCamera = null;
	
	void Awake() {
		cachedTransform = transform;
	}
	
	void Start() {
		if (_worldCamera == null) _worldCamera = Camera.main;
		if (_guiCamera == null) _guiCamera = NGUITools.FindInParents<Camera>(gameObject);
	}
	
	public void Setup(string nickname, string message, string profile_image_url) {
		labelName.text = nickname;
		labelMessage.text = message;

		// The default texture is shown first and is replaced only if the download ends without an
		// error.
		photo.material.mainTexture = Resources.Load("Texture/default") as Texture;
		if (profile_image_url != string.Empty) {
			StartCoroutine("LoadingImage", profile_image_url);
		}
	}
	
	void Update() {
		// A destroyed or unset target removes this label.
		if (target == null) {
			Destroy(gameObject);
			return;
		}

		Vector3 pos = _worldCamera.WorldToViewportPoint(target.position + new Vector3(0.0f, 3.0f, 0.0f));
		pos = _guiCamera.ViewportToWorldPoint(pos);
		pos.z = 0.0f;
		
		cachedTransform.position = pos;
	}
	
	IEnumerator LoadingImage(string url) {
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null)
			photo.material.mainTexture = www.texture;
	}
}
