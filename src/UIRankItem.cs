/*
 * Shows one ranking row for a player. It shows the rank, a photo, points and a send-record button,
 * plus a wake-up button when a friend is asleep. The send and wake-up buttons each have a cooldown
 * that the server's currentTime measures against the stored recv_time or wakeup_time. While a
 * cooldown runs, a coroutine counts it down in a label and then re-enables the button. Server
 * replies come back through callbacks stored on ZombieServer, so the row that set a callback last
 * gets the reply. Clicking the player opens a separate detail popup.
 */
using UnityEngine;
using System;
using System.Collections;

public class UIRankItem : MonoBehaviour
{
    public Transform uiUserInfo;
    public UITexture photo;
    public UISprite spriteRank;
    public UISprite spriteState;
    public UISprite spriteBackground;
    public UIButton buttonSubmit;
    public UIButton buttonWakeUp;
    public UILabel labelRank;
    public UILabel labelNickname;
    public UILabel labelPoint;
    public UILabel labelSleeping;
    public UILabel labelTime;
    public UILabel labelWakeup;
    public UILabel labelWakeupTime;
    public GameObject buttonUserInfo;

    PlayerInfo _info;

    /// <summary>
    /// The last time ShowUserInfo opened a popup, used to ignore repeat clicks within half a
    /// second.
    /// </summary>
    float _clikedTime;

    /// <summary>
    /// This row's own copy of the photo material, made on the first downloaded photo.
    /// </summary>
    Material _material;

    /// <summary>
    /// Unity stops a behaviour's coroutines when its GameObject is deactivated, so re-enabling runs
    /// both checks again and restarts any cooldown countdown. Both return early before the first
    /// UpdateUI.
    /// </summary>
    void OnEnable()
    {
        UpdateSendButton();

        UpdateWakeUpButton();
    }

    public void UpdateUI(int rank, PlayerInfo info)
    {
        // A reused row must not keep a download or a countdown that belongs to its previous
        // player.
        StopCoroutine("LoadingImage");
        StopCoroutine("UpdateRemainTime");
        StopCoroutine("UpdateWakeupTime");

        photo.material.mainTexture = Resources.Load("Texture/default") as Texture;

        spriteState.gameObject.SetActive(true);
        labelTime.gameObject.SetActive(false);

        _info = info;

        if(_info.profile_image_url != string.Empty)
        {
            StartCoroutine("LoadingImage");
        }

        if(ZombieServer.instance.localUser.user_id == info.user_id)
        {
            spriteBackground.spriteName = "bg_ranking_me";
        }
        else
        {
            spriteBackground.spriteName = "bg_ranking";
        }

        // Ranks 1 to 3 use the sprites "rank_1" to "rank_3"; lower ranks show the number as text.
        if(rank <= 3)
        {
            labelRank.gameObject.SetActive(false);
            spriteRank.gameObject.SetActive(true);
            spriteRank.spriteName = "rank_"+rank;
        }
        else
        {
            spriteRank.gameObject.SetActive(false);
            labelRank.gameObject.SetActive(true);
            labelRank.text = rank.ToString();
        }

        // When appstoreSubmission is above zero the send button is hidden for good, and
        // UpdateSendButton is not called.
        if(ZombieServer.instance.appstoreSubmission > 0)
        {
            buttonSubmit.gameObject.SetActive(false);
        }
        else
        {
            buttonSubmit.isEnabled = true;
            UpdateSendButton();
        }

        // The wake-up check has to run first because its result decides the nickname size: 80 with
        // the wake-up button showing and 138 without it.
        UpdateWakeUpButton();
        float offset = buttonWakeUp.gameObject.activeSelf ? 80f : 138f;
        labelNickname.text = labelNickname.ReplacePrintSize(info.nickname, offset);

        labelPoint.text = info.point.ToString();
    }

    void UpdateSendButton()
    {
        if(_info == null)
        {
            return;
        }

        // A player who refuses gets the "off" icon, and the local player's own row gets the "on"
        // icon. Only other, non-refusing players can be sent a record.
        if(_info.is_refusal)
        {
            SetupStateIcon("icon_off");
        }
        else if(ZombieServer.instance.localUser.user_id == _info.user_id)
        {
            SetupStateIcon("icon_on");
        }
        else
        {
            if(string.IsNullOrEmpty(_info.recv_time))
            {
                SetupStateIcon("icon_send");
            }
            else
            {
                // Example: with serverDiskTime 3600 and a send 600 seconds ago, the button is
                // disabled and a 3000-second countdown starts, shown first as 0:50:00. recv_time
                // must be a string Convert.ToDateTime can parse.
                DateTime recvTime = Convert.ToDateTime(_info.recv_time);
                DateTime currentTime = ZombieServer.instance.currentTime;

                TimeSpan timespan = currentTime - recvTime;
                int remainTime = ZombieServer.instance.serverDiskTime;

                if(timespan.TotalSeconds >= remainTime)
                {
                    // A row disabled during the countdown comes back here once it has run out.
                    buttonSubmit.isEnabled = true;
                    labelTime.gameObject.SetActive(false);
                    spriteState.gameObject.SetActive(true);
                    SetupStateIcon("icon_send");
                }
                else
                {
                    buttonSubmit.isEnabled = false;
                    spriteState.gameObject.SetActive(false);
                    labelTime.gameObject.SetActive(true);

                    StartCoroutine("UpdateRemainTime", (float)(remainTime - timespan.TotalSeconds));
                }
            }
        }
    }

    void OnButtonSend()
    {
        // On the player's own row the button toggles their refusal setting. While their messages
        // are blocked, only a notice is shown.
        if(ZombieServer.instance.localUser.user_id == _info.user_id)
        {
            // refusal
            if(_info.message_blocked)
            {
                UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                       string.Format(Localization.instance.Get("IgnoredKakaoMessage"), _info.nickname),
                                       UINotice.Mode.OK);
            }
            else
            {
                // When the refusal change completes, the row re-checks its icon.
                ZombieServer.instance.onCompleteRefusal = UpdateSendButton;
                ZombieServer.instance.RequestSetupRefusal();
            }
        }
        else if(!_info.is_refusal)
        {
            // Asks for confirmation first, and the Yes handler on the shared notice is replaced
            // with this row's SendDisk.
            UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                   string.Format(Localization.instance.Get("SendDiskToFriend"), _info.nickname),
                                   UINotice.Mode.YesNo);

            UINotice.instance.onClickYes = SendDisk;
        }
    }

    void UpdateWakeUpButton()
    {
        if(_info == null)
        {
            return;
        }

        // The player's own row and awake players show points and the info button; only a sleeping
        // friend gets the wake-up button.
        if(ZombieServer.instance.localUser.user_id == _info.user_id) 
        {
            buttonUserInfo.SetActive(true);

            buttonWakeUp.gameObject.SetActive(false);
            labelPoint.gameObject.SetActive(true);
            labelSleeping.gameObject.SetActive(false);
        }
        else if(!_info.sleeping)
        {
            buttonUserInfo.SetActive(true);

            buttonWakeUp.gameObject.SetActive(false);
            labelPoint.gameObject.SetActive(true);
            labelSleeping.gameObject.SetActive(false);
        }
        else
        {
            buttonUserInfo.SetActive(false);
            buttonWakeUp.gameObject.SetActive(true);
            buttonWakeUp.isEnabled = true;            

            labelPoint.gameObject.SetActive(false);
            labelSleeping.gameObject.SetActive(true);
            labelWakeup.gameObject.SetActive(true);
            labelWakeupTime.gameObject.SetActive(false);
          
            // An empty wakeup_time means no wake-up was sent, so the button stays enabled.
            // Otherwise it is disabled until serverWakeupTime seconds have passed since that time.
            if(!string.IsNullOrEmpty(_info.wakeup_time))
            {
                DateTime wakeupTime = Convert.ToDateTime(_info.wakeup_time);
                DateTime currentTime = ZombieServer.instance.currentTime;

                TimeSpan t = currentTime - wakeupTime;
                int remainTime = ZombieServer.instance.serverWakeupTime;

                if(t.TotalSeconds < remainTime)
                {
                    buttonWakeUp.isEnabled = false;
                    labelWakeup.gameObject.SetActive(false);
                    labelWakeupTime.gameObject.SetActive(true);

                    StartCoroutine("UpdateWakeupTime", (float)(remainTime - t.TotalSeconds));
                }
            }
        }
    }

    void OnWakeUpButton()
    {
        if(_info.message_blocked)
        {
            UINotice.instance.Show(Localization.instance.Get("Announcement"),
                                   string.Format(Localization.instance.Get("IgnoredWakeup")),
                                   UINotice.Mode.OK);
        }
        else
        {
            // The 2 passed with the nickname is a fixed value filled into the localized
            // "WakeupSend" text.
            UINotice.instance.Show(Localization.instance.Get("WakeupTitle"), 
                                   string.Format(Localization.instance.Get("WakeupSend"), _info.nickname, 2),
                                   UINotice.Mode.YesNo);

            UINotice.instance.onClickYes = SendWakeup;
        }
    }

    void SendDisk()
    {
        // The refusal flag is checked again when Yes is pressed, not only when the dialog opened.
        if(!_info.is_refusal)
        {
            ZombieServer.instance.onCompleteSendDisk = UpdateSendButton;
            ZombieServer.instance.RequestSendDisk(_info.user_id);
        }
    }

    void SendWakeup()
    {
        ZombieServer.instance.onCompleteSendWakeup = UpdateWakeUpButton;
        ZombieServer.instance.RequestSendWakeup(_info.user_id);
    }

    System.Collections.IEnumerator LoadingImage()
    {
        // Reads the URL from _info when it runs; UpdateUI starts this only for a non-empty URL.
        WWW www = new WWW(_info.profile_image_url);

        yield return www;

        // Each read of www.texture makes a new texture, so it is read once.
        Texture2D texture = www.texture;
        if(texture != null)
        {
            // The row copies the shared material once and puts later photos on the same copy.
            if(_material == null)
            {
                _material = new Material(photo.material);
                photo.material = _material;
            }
            _material.mainTexture = texture;
        }

        www.Dispose();
    }

    System.Collections.IEnumerator UpdateRemainTime(float remainSeconds)
    {
        // Starting one second ahead makes the label update on the first frame. After that it
        // changes about once a second; 3725 seconds shows as 1:02:05.
        float prevSecods = remainSeconds + 1f;

        while(remainSeconds > 0)
        {
            remainSeconds -= Time.deltaTime;

            if(prevSecods - remainSeconds >= 1f)
            {
                int time = (int)remainSeconds;
                int hour   = time / 3600;
                int minute = (time%3600) / 60;
                int secound = (time%60);

                labelTime.text = string.Format("{0}:{1:00}:{2:00}", hour, minute, secound);

                prevSecods = remainSeconds;
            }

            yield return null;
        }

        // When the countdown ends, the same send-ready state that UpdateSendButton sets once the
        // cooldown has passed comes back.
        labelTime.gameObject.SetActive(false);
        spriteState.gameObject.SetActive(true);

        SetupStateIcon("icon_send");

        buttonSubmit.isEnabled = true;
    }

    System.Collections.IEnumerator UpdateWakeupTime(float remainSeconds)
    {
        // Works like UpdateRemainTime, but on the wake-up label and button.
        float prevSecods = remainSeconds + 1f;

        while(remainSeconds > 0)
        {
            remainSeconds -= Time.deltaTime;

            if(prevSecods - remainSeconds >= 1f)
            {
                int time = (int)remainSeconds;
                int hour   = time / 3600;
                int minute = (time%3600) / 60;
                int secound = (time%60);

                labelWakeupTime.text = string.Format("{0}:{1:00}:{2:00}", hour, minute, secound);

                prevSecods = remainSeconds;
            }

            yield return null;
        }

        labelWakeup.gameObject.SetActive(true);
        labelWakeupTime.gameObject.SetActive(false);

        buttonWakeUp.isEnabled = true;
    }

    void SetupStateIcon(string name)
    {
        // Scales the sprite to its atlas inner width and height, so each icon shows at its own
        // size.
        spriteState.spriteName = name;

        UIAtlas.Sprite sprite = spriteState.GetAtlasSprite();
        spriteState.cachedTransform.localScale = new Vector3(sprite.inner.width, sprite.inner.height, 1f);
    }

    void ShowUserInfo()
    {
        // Clicks within half a second of the last popup are ignored, so a double tap opens one
        // popup.
        float curTime = Time.realtimeSinceStartup;

        if(Math.Abs(curTime - _clikedTime) > 0.5f)
        {
            _clikedTime = curTime;

            if(_info != null)
            {
                Transform t = (Transform)GameObject.Instantiate(uiUserInfo);
               
                // The popup shows the name and photo right away, and its other fields fill in when
                // a "RefreshUserInfo" message reaches it.
                t.GetComponent<UIRankItemUserInfo>().LoadBasicInfo(_info.profile_image_url, _info.nickname);
                ZombieServer.instance.RequestAppUserInfo(_info.user_id);                
            }
        }
    }
}
