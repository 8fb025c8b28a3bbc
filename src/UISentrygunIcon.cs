/*
 * Shows the selected sentry gun's icon and sends its level plus one to sentryGunLv, or an add icon
 * and level 0 when none is owned. It refreshes on enable and on UpdateShopSentrygun.
 */
using UnityEngine;

public class UISentrygunIcon : MonoBehaviour {
    private UISprite _background;
    public GameObject sentryGunLv;

    // Use this for initialization
    void Awake() {
        // The UISprite must be on this object, because UpdateUI uses it without a null check.
        _background = this.GetComponent<UISprite>();
    }

    void OnEnable() {
        Messenger.AddListener("UpdateShopSentrygun", UpdateUI);
        UpdateUI();
    }

    void OnDisable() {
        Messenger.RemoveListener("UpdateShopSentrygun", UpdateUI);
    }

    void UpdateUI() {
        OwnedSentrygun ownedSG = ZombieServer.instance.GetOwendSentrygun(ZombieServer.instance.selectedSentrygun); ;

        if (ownedSG != null) {
            SentrygunData data = GameData.GetSentrygunData(ownedSG.index);        
            _background.spriteName = data.icon;
            sentryGunLv.SendMessage("Setup", ownedSG.level + 1, SendMessageOptions.DontRequireReceiver);
        }
        else {
            _background.spriteName = "sentrygun_add";
            sentryGunLv.SendMessage("Setup", 0, SendMessageOptions.DontRequireReceiver);
        }
    }
}
