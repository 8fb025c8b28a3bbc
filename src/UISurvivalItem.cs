using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UISurvivalItem : MonoBehaviour {
	public UITexture photo;
	public UILabel labelScore;
	public UILabel labelNickname;
	public UISprite spriteBackground;
	public Transform uiUserInfo;
	
	protected SurvivalPlayer _info = null;
	private float _clikedTime;
	private Material _material;

	public virtual void UpdateUI(int rank, SurvivalPlayer info) {
		_info = info;
		
		// Start from the default texture so a recycled item never shows the previous player's
		// photo while the new one loads.
		photo.material.mainTexture = Resources.Load("Texture/default") as Texture;
		// A download still running for the previous player is stopped, so its texture cannot
		// overwrite this player's photo.
		StopCoroutine("LoadingImage");
		if (_info.profile_image_url != string.Empty) {
			StartCoroutine("LoadingImage");
		}
		
		labelScore.text = info.score.ToString();
	}
	
	IEnumerator LoadingImage() {
		WWW www = new WWW(_info.profile_image_url);
		yield return www;
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.texture;
		if (texture != null) {
			// The texture goes on a copy of the material, so other items sharing that material
			// keep their own photo; the item copies it once and puts later photos on the same copy.
			if (_material == null) {
				_material = new Material(photo.material);
				photo.material = _material;
			}
			_material.mainTexture = texture;
		}
		www.Dispose();
	}
	
	private void ShowUserInfo() {
        float currentTime = Time.realtimeSinceStartup;
        
        // Clicks less than half a second apart are ignored, so a double tap opens only one info
        // panel.
        if (Math.Abs(currentTime - _clikedTime) > 0.5f) {
            _clikedTime = currentTime;
        } else {
            return;
        }
        
        if (_info != null) {
	        Transform item = Instantiate(uiUserInfo) as Transform;
	        item.GetComponent<UIRankItemUserInfo>().LoadBasicInfo(_info.profile_image_url, _info.nickname);
	        ZombieServer.instance.RequestAppUserInfo(_info.user_id);
        }
	}
}
