/*
 * Title screen: ShowTitleUI activates the listed objects, ActiveCollider sets the text state and
 * enables touch, and a click disables the collider so it fires once, then broadcasts the
 * local-user message.
 */
using UnityEngine;

public class UITitle : MonoBehaviour
{
	public Collider touchCollider;
	public GameObject[] activeObjects;
	
	void OnEnable()
	{
		Messenger.AddListener("ShowTitleUI", ShowTitle);
	}

    void OnDisable()
    {
        Messenger.RemoveListener("ShowTitleUI", ShowTitle);
    }

	void ShowTitle()
	{
		foreach(GameObject go in activeObjects)
		{
			go.SetActive(true);
		}
	}

	void ActiveCollider()
	{
		Messenger<string>.Broadcast("SetTextState", "Login03", MessengerMode.DONT_REQUIRE_LISTENER);
		touchCollider.enabled = true;
	}

    public void OnClick()
    {
        touchCollider.enabled = false;
        Messenger.Broadcast("KakaoLocalUser", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
