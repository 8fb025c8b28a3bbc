/*
 * Tutorial step that pages through localized text keys: Start shows the first, and each OnClick
 * shows the next. After the last key the text is hidden and NextSequence is broadcast.
 */
using UnityEngine;

public class SequencePrintText : MonoBehaviour
{
    public GameObject touchObject;

    public string[] keys;
    private int _index;

    private void OnEnable()
    {
        touchObject.SetActive(true);
    }

	private void OnDisable()
    {
        if (touchObject != null)
        {
		    touchObject.SetActive(false);
        }
	}

    private void Start()
    {
        PrintText();
    }

    private void OnClick()
    {
        _index++;

        PrintText();
    }

    /// <summary>
    /// With an empty keys array the first call goes straight to hiding the text and advancing.
    /// </summary>
    private void PrintText()
    {
        if (_index < keys.Length)
        {
            Messenger<string>.Broadcast("ShowTutorialText", Localization.instance.Get(keys[_index]), MessengerMode.DONT_REQUIRE_LISTENER);
        }
        else
        {
            Messenger.Broadcast("HideTutorialText", MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
