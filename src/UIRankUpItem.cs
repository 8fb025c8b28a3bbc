using UnityEngine;
using System.Collections;

public class UIRankUpItem : MonoBehaviour
{
	public UITexture photo;
	public UISprite spriteBackground;
    public UILabel labelRank;
    public UILabel labelNickname;
    public UILabel labelPoint;	
		
	PlayerInfo _info;
	Material _material;
	
	/// <summary>
	/// Called again when a row is reused; stopping the by-name coroutines first keeps an earlier
	/// photo download from landing on this row.
	/// </summary>
	public void UpdateUI(int rank, PlayerInfo info) {
		StopCoroutine("LoadingImage");
		StopCoroutine("UpdateRemainTime");

		// The default texture goes back on the shared material first, so a row without a photo URL
		// never keeps the previous player's picture.
		photo.material.mainTexture = (Resources.Load("Texture/default") as Texture);
		
		_info = info;
		if(_info.profile_image_url != string.Empty)
			StartCoroutine("LoadingImage");
		
		if(ZombieServer.instance.localUser.user_id == info.user_id)
        	spriteBackground.spriteName = "bg_ranking_me";
        else
        	spriteBackground.spriteName = "bg_ranking";
        
		labelRank.text = rank.ToString();
		labelPoint.text = info.point.ToString();
		
		labelNickname.text = Extensions.ReplacePrintSize(labelNickname, info.nickname, 198);
	}
	
	IEnumerator LoadingImage ()
	{
		WWW www = new WWW (_info.profile_image_url);
		yield return www;
		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.texture;
		if (texture != null) {
			//같은 텍스처를 공유하기 위한 임시
			// The row copies the material once and puts later photos on the same copy.
			if (_material == null) {
				_material = new Material(photo.material);
				photo.material = _material;
			}
			_material.mainTexture = texture;
		}
	}
}
