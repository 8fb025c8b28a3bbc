/*
 * Shows one owned sentry gun passed in through Setup and redraws on UpdateShopSentrygun. While the
 * server's list still holds the gun, it shows icon, name, description, level and an equip or
 * unequip button. Otherwise it plays the icon tween, shows the parts graphic and hides the buttons
 * and level. OnSubmit toggles the selected gun between this uniqueID and 0. OnSplit asks for
 * confirmation, then requests the split by uniqueID.
 */
using UnityEngine;

public class UIInfoSentrygun : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelDesc;
    public UISprite spriteSubmit;
    public UITweener tweenIcon;

    public GameObject buttonSubmit;
    public GameObject buttonSplit;
    public GameObject level;

    OwnedSentrygun _owned;
    SentrygunData _data;

    void OnEnable()
    {
        Messenger.AddListener("UpdateShopSentrygun", UpdateUI);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopSentrygun", UpdateUI);
    }

    void Setup(OwnedSentrygun owned)
    {
        _owned = owned;
        // Setup must run before any UpdateUI call, since every branch reads _owned.
        _data = GameData.GetSentrygunData(_owned.index);

        UpdateUI();
    }

    void UpdateUI()
    {
        // Membership in the server's current list decides the branch, so a gun no longer listed
        // falls into the parts view.
        if (ZombieServer.instance.sentrygunList.Contains(_owned))
        {
            spriteIcon.spriteName = _data.icon;
            labelName.text = Localization.instance.Get("Name" + _owned.index);
            labelDesc.text = Localization.instance.Get("Desc" + _owned.index);
            // Equip state is matched by uniqueID, so two guns of the same index are told apart.
            if (ZombieServer.instance.selectedSentrygun == _owned.uniqueID)
            {
                spriteSubmit.spriteName = "button_unequip";
            }
            else
            {
                spriteSubmit.spriteName = "button_use";
            }

            // Shown again, as a split gun shown before in this panel hid them.
            buttonSubmit.SetActive(true);
            buttonSplit.SetActive(true);
            level.SetActive(true);
            // Displayed level is one above the stored level, as on the assembly screen.
            level.SendMessage("Setup", _owned.level + 1, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            tweenIcon.Reset();
            tweenIcon.Play(true);

            spriteIcon.spriteName = "disassemble_ico";
            labelName.text = Localization.instance.Get("SentrygunPartsName");
            labelDesc.text = Localization.instance.Get("SentrygunPartsDesc");

            buttonSubmit.SetActive(false);
            buttonSplit.SetActive(false);
            level.SetActive(false);
        }
    }

    void OnSubmit()
    {
        // The button sprite isn't changed here; it follows the new selection the next time
        // UpdateUI runs.
        if (ZombieServer.instance.selectedSentrygun == _owned.uniqueID)
        {
            ZombieServer.instance.selectedSentrygun = 0;
        }
        else
        {
            ZombieServer.instance.selectedSentrygun = _owned.uniqueID;
        }
    }

    void OnSplit()
    {
        UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                     Localization.instance.Get("DisassembleSentrygun"),
                                     UINotice.Mode.YesNo);
        UINotice.instance.onClickYes = DisassembleSentrygun;
    }

    void DisassembleSentrygun()
    {
        // The yes callback sends the split by uniqueID; the panel redraws only when
        // UpdateShopSentrygun arrives.
        ZombieServer.instance.RequestSplitSentrygun(_owned.uniqueID);
    }
}
