/*
 * Shows one of three preplaced assist objects when a "PlayAssistLevel1", "PlayAssistLevel2" or
 * "PlayAssistLevel3" Messenger event arrives with a Transform, copying that transform's position
 * and rotation onto it. Listeners are added on enable and removed on disable, so events act only
 * while this component is active. Each level has a "_jap" variant, chosen when ZombieServer's
 * selected character is 106.
 */
using UnityEngine;

public class SpawnAssist : MonoBehaviour {

    public GameObject level1;
    public GameObject level2;
    public GameObject level3;

    public GameObject level1_jap;
    public GameObject level2_jap;
    public GameObject level3_jap;

    void OnEnable()
    {
        Messenger<Transform>.AddListener("PlayAssistLevel1", PlayAssistLevel1);
        Messenger<Transform>.AddListener("PlayAssistLevel2", PlayAssistLevel2);
        Messenger<Transform>.AddListener("PlayAssistLevel3", PlayAssistLevel3);
    }

    void OnDisable()
    {
        Messenger<Transform>.RemoveListener("PlayAssistLevel1", PlayAssistLevel1);
        Messenger<Transform>.RemoveListener("PlayAssistLevel2", PlayAssistLevel2);
        Messenger<Transform>.RemoveListener("PlayAssistLevel3", PlayAssistLevel3);
    }
    /// <summary>
    /// Activation comes before placement, so any OnEnable on the object sees its previous pose; an
    /// object that is already active is only moved.
    /// </summary>
    void PlayAssistLevel1(Transform tm)
    {
        if(ZombieServer.instance.selectedCharacter == 106) {
            level1_jap.SetActive(true);
            level1_jap.transform.position = tm.position;
            level1_jap.transform.rotation = tm.rotation;
        }
        else {
            level1.SetActive(true);
            level1.transform.position = tm.position;
            level1.transform.rotation = tm.rotation;
        }
    }

    /// <summary>
    /// Same pattern as level 1, with its own pair of objects.
    /// </summary>
    void PlayAssistLevel2(Transform tm)
    {
        if(ZombieServer.instance.selectedCharacter == 106) {
            level2_jap.SetActive(true);
            level2_jap.transform.position = tm.position;
            level2_jap.transform.rotation = tm.rotation;
        }
        else {
            level2.SetActive(true);
            level2.transform.position = tm.position;
            level2.transform.rotation = tm.rotation;
        }
    }

    void PlayAssistLevel3(Transform tm)
    {
        // The selection is read when the event fires, so a changed character affects the next
        // assist without resubscribing.
        if (ZombieServer.instance.selectedCharacter == 106)
        {
            level3_jap.SetActive(true);
            level3_jap.transform.position = tm.position;
            level3_jap.transform.rotation = tm.rotation;
        }
        else
        {
            level3.SetActive(true);
            level3.transform.position = tm.position;
            level3.transform.rotation = tm.rotation;
        }
    }
}
