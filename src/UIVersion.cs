/*
 * At Awake, shows the server object's client version in this object's UILabel, if one is present.
 */
using UnityEngine;

public class UIVersion : MonoBehaviour {
    void Awake() {
        UILabel label = this.GetComponent<UILabel>();
        if (label != null) {
            label.text = ZombieServer.instance.drawClientVersion;
        }
    }
}
