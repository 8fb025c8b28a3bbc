/*
 * Fills the turret catalogue detail view with the name, description and icon for a turret index.
 */
using UnityEngine;

public class UISentrygunBookInfo : MonoBehaviour
{
    public UISprite spriteIcon;
    public UILabel labelName;
    public UILabel labelDesc;

    void Setup(int index)
    {
        SentrygunData data = GameData.GetSentrygunData(index);
        // An index without SentrygunData leaves all three fields unchanged.
        if (data != null)
        {
            labelName.text = Localization.instance.Get("Name" + index);
            labelDesc.text = Localization.instance.Get("Desc" + index);
            spriteIcon.spriteName = data.icon;
        }
    }
}
