/*
 * Shows one mail row: a picture, a title line and a line describing what the mail carries.
 * UpdateUI fills the row from a MessageInfo. mainType picks the picture and title, and subType
 * picks the bottom line. For user mail it also starts a download of the sender's profile photo.
 * The row keeps its MessageInfo so that a click can claim that mail by its message_id.
 */
using UnityEngine;

public class UIMessageItem : MonoBehaviour
{
    public UITexture photo;
    public UILabel   labelTop;
    public UILabel   labelBottom;

    /// <summary>
    /// Set by UpdateUI and read by OnButtonClick, so a click before the first UpdateUI has no mail
    /// to use.
    /// </summary>
    MessageInfo _info;
    Material _material;

    public void UpdateUI(MessageInfo info)
    {
        // A reused row may still be downloading the previous sender's photo; stopping it keeps
        // that picture from landing on the new mail.
        StopCoroutine("LoadingImage");

        _info = info;

        // The row sets its pictures on its own copy of the prefab material, made once, so no other
        // row's picture changes.
        if(_material == null)
        {
            _material = new Material(photo.material);
            photo.material = _material;
        }

        // mainType 0 is mail from another player: the default picture shows until the sender's
        // photo arrives, and the title names the sender when the server knows them.
        if(info.mainType == 0)
        {
            photo.material.mainTexture = Resources.Load("Texture/default") as Texture;

            PlayerInfo pinfo = ZombieServer.instance.GetPlayerInfo(info.sender_id);
            if(pinfo!=null)
            {
                labelTop.text = labelTop.ReplacePrintSize(string.Format(Localization.instance.Get("MessageFromUser"), pinfo.nickname), 155f);
                // An empty URL skips the download, so the default picture stays.
                if(pinfo.profile_image_url!=string.Empty)
                {
                    StartCoroutine("LoadingImage", pinfo.profile_image_url);
                }
            }
            else
            {
                labelTop.text = string.Format(Localization.instance.Get("MessageForUnknownUser"));
            }
        }
        else if(info.mainType==1)
        {
            // mainType 1 gets the present picture and a fixed localized title.
            photo.material.mainTexture = Resources.Load("Texture/present") as Texture;
            labelTop.text = Localization.instance.Get("MessageFromServer");
        }
        else
        {
            // Any other mainType uses the mail's own message text as the title.
            photo.material.mainTexture = Resources.Load("Texture/present") as Texture;
            labelTop.text = info.message;
        }

        // Subtypes without a case (Character, Sentrygun, Weapon) show no bottom line.
        labelBottom.text = string.Empty;
        switch((MessageSubType)info.subType)
        {
        case MessageSubType.Disk:
            // From a player the record gift has no amount; otherwise data holds the count, so "3"
            // gives the plural text with 3.
            if(info.mainType == 0)
            {
                labelBottom.text = Localization.instance.Get("MessageSendRecord");
            }
            else
            {
                labelBottom.text = string.Format(Localization.instance.Get("MessageSendRecords"), int.Parse(info.data));
            }
            break;

        case MessageSubType.Character:
            break;

        case MessageSubType.Consumable:
            // data holds "id,count", so "12,5" looks up the localization key "Name12" and shows 5.
            // It must have at least two parts and a numeric second part, or the indexing or
            // int.Parse throws.
            string[] tokens = info.data.Split(',');
            string name = Localization.instance.Get("Name" + tokens[0]);
            int count = int.Parse(tokens[1]);

            labelBottom.text = string.Format(Localization.instance.Get("MessageSendConsumable"), name, count);
            break;

        case MessageSubType.Sentrygun:
            break;

        case MessageSubType.Gold:
            // data must be a plain integer here and in the Cash and SentrygunParts cases, since
            // int.Parse throws on anything else.
            labelBottom.text = string.Format(Localization.instance.Get("MessageSendGold"), int.Parse(info.data));
            break;

        case MessageSubType.Cash:
            labelBottom.text = string.Format(Localization.instance.Get("MessageSendCash"), int.Parse(info.data));
            break;

        case MessageSubType.Weapon:
            break;

        case MessageSubType.SentrygunParts:
            labelBottom.text = string.Format(Localization.instance.Get("MessageSendParts"), int.Parse(info.data));
            break;
        }
    }

    void OnButtonClick()
    {
        // Claims only this row's mail; the id is sent as a string, the same form RecieveAll uses
        // for a comma-joined list.
        ZombieServer.instance.RequestApplyMail(_info.message_id.ToString());
    }

    System.Collections.IEnumerator LoadingImage(string url)
    {
        // Started by name from UpdateUI with the sender's URL, so StopCoroutine("LoadingImage")
        // there can cancel it.
        WWW www = new WWW(url);

        yield return www;

        // Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.texture;
        if(texture != null)
        {
            // The photo goes on the row's own copy of the material (made in UpdateUI).
            _material.mainTexture = texture;
        }
    }
}
