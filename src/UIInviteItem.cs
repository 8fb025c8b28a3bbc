/*
 * Fills one invite row with a player's nickname, photo and invite button. The button stays
 * disabled while the player's last receive time is within the server's invite interval. A click
 * asks for confirmation in a yes/no notice and then sends a chat message. Only a status 0 reply
 * records the invite on the server, and that request's completion checks the button again.
 */
using UnityEngine;
using System;
using System.Collections;
using LitJson;

public class UIInviteItem : MonoBehaviour {

	public UIButton		buttonInvite;
	public UILabel		labelNickname;
	public UITexture	photo;

	private PlayerInfo	_info;
	private Material	_material;

	public void UpdateUI(PlayerInfo info) {
		// Cancels any photo load still running for the player this reused row showed before.
		StopCoroutine("LoadingImage");
		
		labelNickname.text = labelNickname.ReplacePrintSize(string.Format(Localization.instance.Get("InviteFriend01"), info.nickname), 155f);
		photo.material.mainTexture = Resources.Load("Texture/default") as Texture;
		if (info.profile_image_url != string.Empty) {
			StartCoroutine("LoadingImage", info.profile_image_url);
		}

		_info = info;

		UpdateInviteButton();
	}

	private void UpdateInviteButton() {
		// Convert.ToDateTime reads the string using the current culture.
		DateTime recvTime = Convert.ToDateTime(_info.recv_time);

		DateTime nowTime = ZombieServer.instance.currentTime;
		// With an interval of 3600, an invite received 1000 seconds ago keeps the button off.
		if ((nowTime - recvTime).TotalSeconds < ZombieServer.instance.serverInviteTime) {
			buttonInvite.isEnabled = false;
		} else {
			buttonInvite.isEnabled = true;
		}
	}

	private void OnButtonClick() {
		if (_info != null) {
			// At 20 or more invites today, only an OK notice is shown and nothing is sent.
			if (ZombieServer.instance.todayInviteCount >= 20)
			{
				UINotice.instance.Show(Localization.instance.Get("Announcement"), 
					string.Format(Localization.instance.Get("InviteFirendOver"), _info.nickname),
					UINotice.Mode.OK);

				return;
			}

			UINotice.instance.Show(Localization.instance.Get("Announcement"), 
				string.Format(Localization.instance.Get("InviteFirend03"), _info.nickname),
				UINotice.Mode.YesNo);
			UINotice.instance.onClickYes = InviteKakao;
		}
	}

	private void InviteKakao() {
		// The callback is set before the request, so it is in place when the reply arrives.
		Kakao.instance.onCompleteSendMessage = OnCompleteSendMessage;
		Kakao.instance.RequestSendMessage(_info.user_id, string.Format(Localization.instance.Get("KakaoInviteMessage"), ZombieServer.instance.localUser.nickname));
	}

	private void OnCompleteSendMessage(string arg) {
		try {
			JsonData data = JsonMapper.ToObject(arg);
			int code = (int)data["status"];
			if (code == 0) {
				InviteServer();
			} else {
				// Any status code other than these two shows nothing.
				switch ((KakaoStatus)code) {
					case KakaoStatus.INVITE_MESSAGE_BLOCKED:
						UINotice.instance.Show(Localization.instance.Get("Announcement"), 
							String.Format(Localization.instance.Get("INVITE_MESSAGE_BLOCKED"), _info.nickname),
							UINotice.Mode.OK);
						break;
					case KakaoStatus.EXCEED_INVITE_CHAT_LIMIT:
						UINotice.instance.Show(Localization.instance.Get("Announcement"), 
							String.Format(Localization.instance.Get("EXCEED_INVITE_CHAT_LIMIT"), _info.nickname),
							UINotice.Mode.OK);
						break;
				}
			}
		} catch (Exception e) {
			// Parse, missing-key and cast failures in the reply are only logged.
			Debug.Log(e.ToString());
		}
	}

	private void InviteServer() {
		ZombieServer.instance.onCompleteSendInvite = UpdateInviteButton;
		ZombieServer.instance.RequestInvite(_info.user_id);
	}

	/// <summary>
	/// Started by name so that UpdateUI can stop it when the row is reused.
	/// </summary>
	private IEnumerator LoadingImage(string url) {
		WWW www = new WWW(url);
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
