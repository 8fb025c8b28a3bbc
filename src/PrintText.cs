/*
 * While enabled, shows the localized text for key through ShowTutorialText, and broadcasts
 * HideTutorialText when disabled.
 */
using UnityEngine;

public class PrintText : MonoBehaviour
{
    public string key;

    private void OnEnable()
    {
        Messenger<string>.Broadcast("ShowTutorialText", Localization.instance.Get(key), MessengerMode.DONT_REQUIRE_LISTENER);
    }

    private void OnDisable()
    {
        Messenger.Broadcast("HideTutorialText", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
