using UnityEngine;
using System.Collections;

/// <summary>
/// One friend row in the infection list; rows are pooled and reused with new data.
/// </summary>
public class UIInfectionItem : MonoBehaviour {

	public UILabel		labelNickname;
	public UITexture	photo;
	public UIButton		buttonSend;

	private PlayerInfo	_info;
	private Material	_material;

	public void UpdateUI(PlayerInfo info) {
		// Any photo download still running for the previous player is stopped first, so it cannot
		// overwrite this row.
		StopCoroutine("LoadingImage");

		labelNickname.text = string.Format(Localization.instance.Get("Infection01"), info.nickname);
		// The default texture is shown until the download finishes, and stays if there is no url.
		photo.material.mainTexture = Resources.Load("Texture/default") as Texture;
		if (info.profile_image_url != string.Empty) {
			StartCoroutine("LoadingImage", info.profile_image_url);
		}
		buttonSend.isEnabled = !info.message_blocked;

		_info = info;
	}

	private void OnButtonClick() {
		if (_info != null) {
			UINotice.instance.Show(Localization.instance.Get("Announcement"), 
				string.Format(Localization.instance.Get("Infection03"), _info.nickname), 
				UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = SendInfection;
		}
	}

	private void SendInfection() {
		ZombieServer.instance.RequestSendInfection(_info.user_id, UIInfection.currentText, ZombieServer.instance.selectedCharacter);
	}

	private IEnumerator LoadingImage(string url) {
		WWW www = new WWW(url);
		yield return www;

		// Each read of www.texture makes a new texture, so it is read once.
		Texture2D texture = www.texture;
		if (texture != null) {
			// A material copy is used so the loaded photo does not change the material that other
			// rows share; the row copies it once and puts later photos on the same copy.
			if (_material == null) {
				_material = new Material(photo.material);
				photo.material = _material;
			}
			_material.mainTexture = texture;
		}
	}
}
