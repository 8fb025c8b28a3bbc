/*
 * Drives a tutorial as an ordered list of step objects: Awake gathers and hides every descendant,
 * Start shows the first step, and each NextSequence broadcast hides the current step and shows the
 * next. Input and trigger messages that reach this object are forwarded only to the current step,
 * so each step reacts to input only while it is shown. Once the index passes the last step, no
 * step is shown and forwarded messages are dropped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SequenceRoot : MonoBehaviour
{
    private int _index;
    private List<GameObject> _sequences = new List<GameObject>();

    private void Awake()
    {
        // The array holds this object's own transform first, followed by every descendant, not
        // only direct children, so nested objects also become steps.
        Transform[] sequences = GetComponentsInChildren<Transform>(true);

        for (int i = 1; i < sequences.Length; i++)
        {
            sequences[i].gameObject.SetActive(false);
            _sequences.Add(sequences[i].gameObject);
        }

        // Order comes from comparing names as strings, so Step10 sorts before Step2 unless the
        // numbers are padded.
        _sequences.Sort(new SortByName());
    }

    private void OnEnable()
    {
        Messenger.AddListener("ResetJoystick", ResetJoystick);
        Messenger.AddListener("NextSequence", NextSequence);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("ResetJoystick", ResetJoystick);
        Messenger.RemoveListener("NextSequence", NextSequence);
    }

    private void Start()
    {
        Play();
    }

    private void Play()
    {
        if (_index < _sequences.Count)
        {
            _sequences[_index].SetActive(true);
        }
    }

    private void Stop()
    {
        if (_index < _sequences.Count)
        {
            _sequences[_index].SetActive(false);
        }
    }

    public void NextSequence()
    {
        Stop();

        _index++;

        Play();
    }

    private void ResetJoystick()
    {
        SendMessageCurrent("OnResetJoystick");
    }

    private void OnClick()
    {
        SendMessageCurrent("OnClick");
    }

    private void OnTriggerEnter(Collider collider)
    {
        SendMessageCurrent("OnTriggerEnter", collider);
    }

    private void OnLeftJoystick()
    {
        SendMessageCurrent("OnLeftJoystick");
    }

    private void OnRightJoystick()
    {
        SendMessageCurrent("OnRightJoystick");
    }

    private void OnButtonPressAttack()
    {
        SendMessageCurrent("OnButtonPressAttack");
    }

    private void OnButtonClickEquip()
    {
        SendMessageCurrent("OnButtonClickEquip");
    }

    private void OnButtonClickAssist()
    {
        SendMessageCurrent("OnButtonClickAssist");
    }

    private void SendMessageCurrent(string message)
    {
        if (_index < _sequences.Count)
        {
            _sequences[_index].SendMessage(message, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void SendMessageCurrent(string message, object value)
    {
        if (_index < _sequences.Count)
        {
            _sequences[_index].SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
        }
    }
}

/// <summary>
/// Orders GameObjects by string.Compare on their names.
/// </summary>
class SortByName : IComparer<GameObject>
{
    public int Compare(GameObject a, GameObject b)
    {
        return string.Compare(a.name, b.name);
    }
}
