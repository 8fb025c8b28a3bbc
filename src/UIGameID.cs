/*
 * At Awake, shows the local user's id in this object's UILabel, if one is attached.
 */
using UnityEngine;

public class UIGameID : MonoBehaviour {
    void Awake() {
        UILabel label = this.GetComponent<UILabel>();
        if (label != null) {
            label.text = ZombieServer.instance.localUser.user_id;
        }
    }
}
