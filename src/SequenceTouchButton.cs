/*
 * Tutorial step that advances when one of the selected inputs arrives: an attack press, an equip
 * click or an assist click. An assist click can also come from a UseSpecialSkill broadcast while
 * the step is enabled, and any input whose flag is false does nothing.
 */
using UnityEngine;

public class SequenceTouchButton : MonoBehaviour
{
	public bool isTouchAttack;
    public bool isTouchEquip;
    public bool isTouchBomb;
	
	private void OnEnable()
	{
        Messenger.AddListener("UseSpecialSkill", OnButtonClickAssist);
	}

    private void OnDisable()
    {
        Messenger.RemoveListener("UseSpecialSkill", OnButtonClickAssist);
    }

	private void OnButtonPressAttack()
	{
		if(isTouchAttack) {
			NextSequence();
		}
	}

    private void OnButtonClickEquip()
    {
        if(isTouchEquip) {
            NextSequence();
        }
    }

    private void OnButtonClickAssist()
    {
        if(isTouchBomb) {
            NextSequence();
        }
    }

	private void NextSequence()
	{
		Messenger.Broadcast("NextSequence", MessengerMode.DONT_REQUIRE_LISTENER);
	}
}
