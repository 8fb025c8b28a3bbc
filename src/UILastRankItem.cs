/*
 * Shows one row of last week's ranking. Ranks 1 to 3 appear as a medal sprite and higher ranks as
 * text. The local user gets a highlighted background, and the row also shows the nickname,
 * last-week points and a photo loaded from the player's URL.
 */
using UnityEngine;
using System.Collections;

public class UILastRankItem : MonoBehaviour {

	public UITexture	photo;
	public UISprite		spriteRank;
	public UISprite		spriteBackground;
	public UILabel		labelRank;
	public UILabel		labelNickname;
	public UILabel		labelPoint;

	private PlayerInfo	_info;
	private Material	_material;

	public void UpdateUI(int rank, PlayerInfo info) {
		// Stops coroutines left running from this reused row's previous player.
		StopCoroutine("LoadingImage");
		StopCoroutine("UpdateRemainTime");

		photo.material.mainTexture = Resources.Load("Texture/default") as Texture;
			
		// Set before the load starts, because LoadingImage reads the URL from this field.
		_info = info;
		if (_info.profile_image_url != string.Empty) {
			StartCoroutine("LoadingImage");
		}

		if (ZombieServer.instance.localUser.user_id == info.user_id) {
			spriteBackground.spriteName = "bg_ranking_me";
		} else {
			spriteBackground.spriteName = "bg_ranking";
		}

		// Rank 2 selects the sprite rank_2; rank 4 shows the label 4.
		if (rank <= 3) {
			labelRank.gameObject.SetActive(false);
			spriteRank.gameObject.SetActive(true);
			spriteRank.spriteName = "rank_" + rank.ToString();
		} else {
			spriteRank.gameObject.SetActive(false);
			labelRank.gameObject.SetActive(true);
			labelRank.text = rank.ToString();
		}
		labelNickname.text = labelNickname.ReplacePrintSize(info.nickname, 190f);
		labelPoint.text = info.lastweek_point.ToString();
	}

	private IEnumerator LoadingImage() {
		WWW www = new WWW(_info.profile_image_url);
		yield return www;

		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.texture;
		if (texture != null) {
			// The row copies the material once and puts later photos on the same copy.
			if (_material == null) {
				_material = new Material(photo.material);
				photo.material = _material;
			}
			_material.mainTexture = texture;
		}
	}
}
