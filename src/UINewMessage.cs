/*
 * Shows the new-mail marker when a "RecieveNewMail" message arrives and hides it on
 * "ShowMessageUI".
 */
using UnityEngine;

public class UINewMessage : MonoBehaviour
{
    public GameObject sprite;

    void OnEnable()
    {
        Messenger.AddListener("RecieveNewMail", Show);
        Messenger.AddListener("ShowMessageUI", Hide);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("RecieveNewMail", Show);
        Messenger.RemoveListener("ShowMessageUI", Hide);
    }

    void Show()
    {
        sprite.SetActive(true);
    }

    void Hide()
    {
        sprite.SetActive(false);
    }
}
