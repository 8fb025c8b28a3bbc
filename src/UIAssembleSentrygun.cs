/*
 * Runs a timed assembly screen for a newly bought sentry gun. Start sends the purchase request and
 * empties the progress bar, and Update then fills it at 0.5 per second, so it is full after about
 * two seconds. The server's reply arrives as the CompleteBuySentrygun message and stores the gun's
 * id. A click after the bar is full reveals that gun's icon and level, then a coroutine broadcasts
 * a shop refresh and destroys the object 1.5 seconds later.
 */
using System.Collections;
using UnityEngine;

public class UIAssembleSentrygun : MonoBehaviour
{
    public UISprite sentrygun;
	public UISlider progress;
    public UILabel labelState;
    public GameObject sentrygunBox;
    public GameObject sentrygunRoot;
    public GameObject level;
    public GameObject touch;
	
    int _id;
    /// <summary>
    /// Set once when the bar reaches 1, so the completion label and touch prompt are applied only
    /// once.
    /// </summary>
    bool _isFull = false;
    bool _isTouched = false;
	
	void OnEnable()
	{
		Messenger<int>.AddListener("CompleteBuySentrygun", CompleteBuySentrygun);
	}

    void OnDisable()
    {
        Messenger<int>.RemoveListener("CompleteBuySentrygun", CompleteBuySentrygun);
    }

	void Start()
	{
        ZombieServer.instance.RequestBuySentrygun(1);
		progress.sliderValue = 0;
	}
	
	void Update() 
	{
        if (_isFull == false)
        {
            progress.sliderValue += Time.deltaTime * 0.5f;
            if (progress.sliderValue >= 1)
            {
                labelState.text = Localization.instance.Get("Complete");
                touch.SetActive(true);
                _isFull = true;
            }
        }
	}
	
	void CompleteBuySentrygun(int id)
	{
		// OnClick reads this id later, so the gun it looks up is whichever id arrived last.
		_id = id;
	}
	
	void OnClick()
	{
        // _isTouched makes the click one-shot, so DestroySelf is never started twice.
        if (_isFull && _isTouched == false)
        {
            sentrygunBox.SetActive(false);
            sentrygunRoot.SetActive(true);

            OwnedSentrygun owned = ZombieServer.instance.GetOwendSentrygun(_id);
            if (owned != null)
            {
                SentrygunData data = GameData.GetSentrygunData(owned.index);
                this.sentrygun.spriteName = data.icon;
                // Displayed level is one above the stored level, so a stored 0 shows as 1.
                level.SendMessage("Setup", owned.level + 1, SendMessageOptions.DontRequireReceiver);
            }

            StartCoroutine("DestroySelf");
            _isTouched = true;
        }
	}
	
	IEnumerator DestroySelf()
	{
		yield return new WaitForSeconds(1.5f);
		Messenger.Broadcast("UpdateShopSentrygun", MessengerMode.DONT_REQUIRE_LISTENER);
        Destroy(gameObject);
	}
}
