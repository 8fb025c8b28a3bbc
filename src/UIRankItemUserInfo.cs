/*
 * Shows a player detail popup in two steps. LoadBasicInfo sets the nickname, clears the stat
 * fields and starts a photo download. The detailed stats, character and sentry gun arrive later as
 * a "RefreshUserInfo" message handled by RefreshUserInfo. The popup owns its copied material and
 * downloaded texture and destroys them with itself.
 */
using UnityEngine;
using System.Collections;

public class UIRankItemUserInfo : MonoBehaviour
{
    private string url;

    public UITexture Photo;
    public UILabel Nick;
    public UILabel Kill;
    public UILabel Combo;
    public UILabel Point;
    public UILabel Rank;

    public GameObject frameCharacter;
    public UISprite CharacterIcon;
    public UILabel  CharacterLv;

    public GameObject frameSentryGun;
    public UISprite SentryGunIcon;
    public GameObject SentryGunLv;
    
    /// <summary>
    /// Created on the first photo and destroyed in OnDestroy.
    /// </summary>
    private Material mat;
    /// <summary>
    /// The latest downloaded photo. It is replaced and destroyed when a newer one loads, and
    /// destroyed with the popup.
    /// </summary>
    private Texture2D tex;

    void Start()
    {
    }

    void OnEnable()
    {
        Messenger<UserDetailInfo>.AddListener("RefreshUserInfo", RefreshUserInfo);
    }

    void OnDisable()
    {
        Messenger<UserDetailInfo>.RemoveListener("RefreshUserInfo", RefreshUserInfo);

        // Disabling the popup cancels an unfinished download.
        StopCoroutine("LoadingImage");
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        if (mat != null)
        {
            GameObject.Destroy(mat);
        }

        if (tex != null)
        {
            GameObject.Destroy(tex);
        }
    }

    System.Collections.IEnumerator LoadingImage()
    {
        WWW www = new WWW(url);

        yield return www;

        // Each read of www.texture makes a new texture, so it is read once; the one an earlier
        // load left is destroyed.
        Texture2D texture = www.texture;
        if(texture != null)
        {
            if (tex != null)
            {
                GameObject.Destroy(tex);
            }
            tex = texture;

            if (mat == null)
            {
                mat = new Material(Photo.material);
                Photo.material = mat;
            }

            mat.mainTexture = tex;
        }

        www.Dispose();
    }

    public void LoadBasicInfo(string _url, string _nick)
    {
        Nick.text = _nick;

        // Shows the default picture until the download, if any, finishes; an empty URL keeps it.
        Photo.material.mainTexture = Resources.Load("Texture/default") as Texture;

        url = _url;
        if (url != string.Empty)
        {
            StartCoroutine("LoadingImage");
        }

        frameCharacter.SetActive(false);
        frameSentryGun.SetActive(false);

        // Cleared so no values from a previous player show until RefreshUserInfo fills them.
        Kill.text = string.Empty;
        Combo.text = string.Empty;
        Point.text = string.Empty;
        Rank.text = string.Empty;
    }

    void RefreshUserInfo(UserDetailInfo _info)
    {
        if (null != _info)
        {

            Kill.text = _info.record.totalKill.ToString();
            Combo.text = _info.record.maxCombo.ToString();
            Point.text = _info.survivePoint.ToString();
            Rank.text = _info.surviveRank.ToString();

            // An index of 0 hides the frame. The icon is still looked up, and it is set only when
            // game data has an entry for that index.
            frameCharacter.SetActive(_info.charcter.index != 0);
            PlayerData _pd = GameData.GetPlayerData(_info.charcter.index);
            if (null != _pd)
            {
                CharacterIcon.spriteName = _pd.icon;
                CharacterLv.text = _info.charcter.level.ToString();
            }

            frameSentryGun.SetActive(_info.sentrygun.index != 0);
            SentrygunData _sd = GameData.GetSentrygunData(_info.sentrygun.index);
            if (null != _sd)
            {
                SentryGunIcon.spriteName = _sd.icon;
                // The level is sent plus one to the level object's Setup handler; no error comes
                // if nothing handles it.
                SentryGunLv.SendMessage("Setup", _info.sentrygun.level + 1, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
