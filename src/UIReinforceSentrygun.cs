/*
 * Reinforcement panel for the currently selected turret. UpdateUI shows its icon, level stars and
 * the parts cost for the next level, greying the button at the cap; it runs on enable and on
 * UpdateShopSentrygun broadcasts. ReinforceSentrygun checks for a selection, the level cap and
 * enough parts, then registers success and failure callbacks on the server object before sending
 * the request. Success plays sound and particles and animates the new star; failure plays sound
 * and replays the fail tweens.
 */
using UnityEngine;

public class UIReinforceSentrygun : MonoBehaviour
{
    public UISprite icon;
    public UISprite spriteReinforce;
    public UIButton buttonReinforce;
    public UILabel labelParts;
    public ParticleSystem particle;
    public GameObject fail;
    public AudioSource audioSucceed;
    public AudioSource audioFail;
    public GameObject sentryGunLv;

    void OnEnable()
    {
        Messenger.AddListener("UpdateShopSentrygun", UpdateUI);
        UpdateUI();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopSentrygun", UpdateUI);
    }

    void UpdateUI()
    {
        // The turret is looked up by its unique ID; none shows the "add" icon and level 0.
        OwnedSentrygun owned = ZombieServer.instance.GetOwendSentrygun(ZombieServer.instance.selectedSentrygun);
        if (owned != null)
        {
            SentrygunData data = GameData.GetSentrygunData(owned.index);
            
            icon.spriteName = data.icon;
            sentryGunLv.SendMessage("Setup", owned.level + 1, SendMessageOptions.DontRequireReceiver);

            // owned.level is 0-based, so displayed level 10, reached at owned.level 9, is the cap.
            if (owned.level + 1 >= 10)
            {
                labelParts.gameObject.SetActive(false);
                buttonReinforce.isEnabled = false;
                spriteReinforce.spriteName = "button_reinforce_grey";
            }
            else
            {
                labelParts.gameObject.SetActive(true);
                // Stays "0" when the reinforce table has no entry for this level.
                labelParts.text = "0";
                // Keyed by the displayed level, so owned.level 3 reads key 4.
                if (GameData.sentrygunReinforceDatas.ContainsKey(owned.level + 1))
                {
                    labelParts.text = GameData.sentrygunReinforceDatas[owned.level + 1].ToString();
                }

                buttonReinforce.isEnabled = true;
                spriteReinforce.spriteName = "button_reinforce";
            }
        }
        else
        {
            icon.spriteName = "sentrygun_add";
            sentryGunLv.SendMessage("Setup", 0, SendMessageOptions.DontRequireReceiver);
        }
    }

    void ReinforceSentrygun()
    {
        int equipIdx = ZombieServer.instance.selectedSentrygun;
        // Zero means no turret is selected.
        if (equipIdx != 0)
        {
            OwnedSentrygun owned = ZombieServer.instance.GetOwendSentrygun(equipIdx);
            if (owned.level + 1 >= 10)
            {
                UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ReinforceSentrygunMax"), UINotice.Mode.OK);
            }
            else
            {
                int required = GameData.sentrygunReinforceDatas[owned.level + 1];
                // A parts total equal to the requirement is enough.
                if (required > ZombieServer.instance.sentrygunParts)
                {
                    UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("NotEnoughParts"), UINotice.Mode.OK);
                }
                else
                {
                    // Hides the previous failure display before a new attempt.
                    fail.SetActive(false);
                    // Callbacks are assigned before the request so they are in place when the
                    // server replies.
                    ZombieServer.instance.onCompleteReinforceSentrygun = OnCompleteReinforce;
                    ZombieServer.instance.onFailReinforce = OnFailReinforce;
                    ZombieServer.instance.RequestReinforceSentrygun(owned.uniqueID);
                }
            }
        }
        else
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ReinforceSentrygunEmpty"), UINotice.Mode.OK);
        }
    }

    void OnCompleteReinforce()
    {
        audioSucceed.Play();
        particle.gameObject.SetActive(true);
        particle.Play(true);

        // Read again so owned.level + 1 gives the new displayed level.
        OwnedSentrygun owned = ZombieServer.instance.GetOwendSentrygun(ZombieServer.instance.selectedSentrygun);
        if (owned != null)
        {
            // Upgrade animates only the newly earned star instead of redrawing them all.
            sentryGunLv.SendMessage("Upgrade", owned.level + 1, SendMessageOptions.DontRequireReceiver);
        }
    }

    void OnFailReinforce()
    {
        audioFail.Play();
        
        fail.SetActive(true);
        // Passing true also collects tweens on inactive children.
        UITweener[] tws = fail.GetComponentsInChildren<UITweener>(true);
        for (int i = 0; i < tws.Length; ++i)
        {
            tws[i].Reset();
            tws[i].Play(true);
        }
    }
}
