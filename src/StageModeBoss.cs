/*
 * Steps through round objects, keeping only the current one active. Awake deactivates all of them.
 * Play activates the current round and forwards Play to it, while Stop forwards Stop and then
 * deactivates it. Each "StartNextRound" moves one round forward and broadcasts "StartStage".
 */
using UnityEngine;

public class StageModeBoss : MonoBehaviour {
    /// <summary>
    /// The round in use; it starts at 0, only grows, and never passes the last index.
    /// </summary>
    int _roundIndex = 0;
	
    public GameObject[] Rounds;
	
    void OnEnable()
    {
        Messenger.AddListener("StartNextRound", StartNextRound);					
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener("StartNextRound", StartNextRound);					
    }
	
    void Awake()
    {
        _roundIndex = 0;
        for(int i=0;i<Rounds.Length;i++)
        {
            Rounds[i].SetActive(false);
        }
    }

    // Use this for initialization
    void Start () {
    }
	
    // Update is called once per frame
    void Update () {
		
    }
	
    public void Play()
    {
        Debug.Log("roudn play... index = "+_roundIndex);
        Rounds[_roundIndex].SetActive(true);
        Rounds[_roundIndex].SendMessage("Play", SendMessageOptions.DontRequireReceiver);
    }
	
    public void Stop()
    {
        Rounds[_roundIndex].SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
        Rounds[_roundIndex].SetActive(false);
    }
	
    public void SkipWave( string waveName)
    {		
        Rounds[_roundIndex].SendMessage("SkipWave", GameData.skipWaveInfo.waveName, SendMessageOptions.DontRequireReceiver);
    }
	
    void StartNextRound()
    {
        // On the last round there is no next one, so the last round goes on.
        if (_roundIndex + 1 >= Rounds.Length)
            return;
        // Stop runs before the index moves, so it reaches the round that was playing.
        Stop();
        _roundIndex ++;
        Play();	
        Messenger.Broadcast("StartStage", MessengerMode.DONT_REQUIRE_LISTENER);				
    }
}
