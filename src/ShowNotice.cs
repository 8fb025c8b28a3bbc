/*
 * Opens the shared OK notice with a localized title and text; pressing OK destroys this object and
 * broadcasts NextEvent.
 */
using UnityEngine;

public class ShowNotice : MonoBehaviour {
    public string titleKey;
    public string textKey;

    // Use this for initialization
    void Start() {
        UINotice.instance.Show(Localization.instance.Get(titleKey), Localization.instance.Get(textKey), UINotice.Mode.OK);
        // Set after Show, because activating the notice clears its callbacks.
        UINotice.instance.onClickOK = OnClickOK;
    }

    void OnClickOK() {
        Destroy(this.gameObject);
        Messenger.Broadcast("NextEvent", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
