using UnityEngine;

// 카카오톡 계정이 연결되어 있으면 비활성화
public class CheckKakaoTalk : MonoBehaviour {	
	
	void Start () {
		// Hidden when a KakaoTalk account is already linked.
		if(!string.IsNullOrEmpty(ZombieServer.instance.localUser.hashed_talk_user_id))
			this.gameObject.SetActive(false);
	}
}
