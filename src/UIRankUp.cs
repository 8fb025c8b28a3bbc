/*
 * Rank-up popup for the players above and below. Setup fills two rows with consecutive ranks. The
 * boast button asks yes/no, sends a message to the lower player and then disables itself. Closing
 * destroys the popup.
 */
using UnityEngine;

public class UIRankUp : MonoBehaviour
{
    public UIRankUpItem top;
    public UIRankUpItem bottom;
    public UIButton buttonBoast;
    
    PlayerInfo _topInfo;
    PlayerInfo _bottomInfo;

    public void Setup(int rank, PlayerInfo topInfo, PlayerInfo bottomInfo)
    {
        _topInfo = topInfo;
        _bottomInfo = bottomInfo;
        
        top.UpdateUI(rank, topInfo);
        bottom.UpdateUI(rank+1, bottomInfo);

        // A lower player who blocks messages gets no boast button.
        if (bottomInfo.message_blocked)
        {
            buttonBoast.isEnabled = false;
        }
    }

    void OnButtonBoast()
    {
        if (_topInfo != null && _bottomInfo != null)
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"), string.Format(Localization.instance.Get("SendRankUpMessage"), _bottomInfo.nickname), UINotice.Mode.YesNo);
            UINotice.instance.onClickYes = SendMessage;
        }
    }

    void SendMessage()
    {
        if (_bottomInfo.message_blocked == false)
        {
            // Clears the completion callback so no earlier handler runs for this send.
            Kakao.instance.onCompleteSendMessage = null;
            Kakao.instance.RequestSendMessage(_bottomInfo.user_id, string.Format(Localization.instance.Get("KakaoRankUpMessage"), _topInfo.nickname));
        }
        
        // Disabled even when the send was skipped, allowing one boast per popup.
        buttonBoast.isEnabled = false;
    }

    void OnButtonClose()
    {
        Destroy(gameObject);
    }
}
