/*
 * One slot in the turret grid. Setup fills it from an owned turret, or shows an empty box on null.
 * When the turret's uniqueID matches the server's selected turret, the equipped badge is shown and
 * animated. Clicking a filled slot broadcasts ShowSentrygunUI with the owned record.
 */
using UnityEngine;

public class UIItemSentrygun : MonoBehaviour
{
    public SentrygunData _data;
    public OwnedSentrygun _owned;
    
    public UISprite icon;
    public GameObject equipped;
    public GameObject level;
    
    private int _pageNum;
    
    private void OnClick()
    {
        if (_owned != null)
        {
            Messenger<OwnedSentrygun>.Broadcast("ShowSentrygunUI", _owned, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
    
    public void Setup(OwnedSentrygun owned)
    {
        _owned = owned;
        
        if (_owned != null)
        {
            _data = GameData.GetSentrygunData(_owned.index);
            icon.spriteName = _data.icon;
            
            // Reset before Play so each Setup replays the equip animation from its start.
            if (ZombieServer.instance.selectedSentrygun == _owned.uniqueID)
            {
                equipped.SetActive(true);
                UITweener tw = equipped.GetComponent<UITweener>();
                if (tw != null)
                {
                    tw.Reset();
                    tw.Play(true);
                }
            }
            else
            {
                equipped.SetActive(false);
            }
            
            level.SetActive(true);
            // Passes owned.level + 1 to the level display's Setup receiver.
            level.SendMessage("Setup", _owned.level + 1, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // Any _data from an earlier Setup is left as it was.
            _owned = null;
            icon.spriteName = "sentrybox";
            equipped.SetActive(false);
            level.SetActive(false);
        }
    }
}
