/*
 * Turns on its clear mark once the invite count reaches clearCount, checking on enable and on each
 * "UpdateInviteUI" message. Nothing here ever turns it off.
 */
using UnityEngine;

public class UIRewardItem : MonoBehaviour
{
    public GameObject clearMark;

    public int clearCount;

    void OnEnable()
    {
        Messenger.AddListener("UpdateInviteUI", UpdateUI);

        UpdateUI();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateInviteUI", UpdateUI);
    }

    void UpdateUI()
    {
        if(ZombieServer.instance.totalInviteCount >= clearCount)
        {
            clearMark.SetActive(true);
        }
    }
}
