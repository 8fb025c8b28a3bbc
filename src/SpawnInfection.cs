/*
 * While enabled, polls the server for infection messages on a timer. When a "SpawnZombiePlayer"
 * message arrives, it spawns the matching zombie character at one screen edge and labels it with
 * the sender's nickname, message and profile image, then disables itself. Disabling stops both
 * polling and message handling, because listeners are removed in OnDisable. A "DisableInfection"
 * message disables it the same way without spawning anything.
 */
using UnityEngine;

public class SpawnInfection : MonoBehaviour {

    public Transform uiPanel;
    public float spawnTime = 10f;
	
    /// <summary>
    /// Holds the component of the last zombie that was labelled; it is set only when the sender's
    /// player info was found.
    /// </summary>
    ZombiePlayer _zombiePlayer;
    float _elapsedTime = .0f;
	
	
    void OnEnable()
    {
        Messenger<string, string, int>.AddListener ("SpawnZombiePlayer", SpawnZombiePlayer);		
        Messenger.AddListener ("DisableInfection", DisableInfection);		
    }
	
    void OnDisable()
    {
        Messenger<string, string, int>.RemoveListener ("SpawnZombiePlayer", SpawnZombiePlayer);
        Messenger.RemoveListener ("DisableInfection", DisableInfection);
    }
	
    void Update()
    {
        // Every spawnTime seconds a request is sent; the timer resets after each request, not
        // after a reply. Guests have no session and don't poll.
        _elapsedTime += Time.deltaTime;
        if(_elapsedTime > spawnTime && ZombieServer.instance.isGuestLogin == false)
        {
            ZombieServer.instance.RequestRecvInfection();
            _elapsedTime = .0f;
        }
    }
	
    void SpawnZombiePlayer( string senderID, string message, int characterIndex )
    {			
        Vector3 position = Vector3.zero;
        GameObject go = null;
		
        // The integer overload excludes its maximum, so this picks 0 or 1, which puts the zombie
        // at the left or right edge, x = -15 or 15.
        switch(Random.Range(0, 2))
        {
        case 0: position = new Vector3( -15f, 0.1f, 0f); break;
        case 1: position = new Vector3( 15f, 0.1f, 0f); break;
        }
		
        switch (characterIndex) {
        case 101:
            go = Instantiate ( Resources.Load ("Character/ZombieJoe"), position, Quaternion.identity) as GameObject;												
            break;
        case 102: 
            go = Instantiate ( Resources.Load ("Character/ZombieSue"), position, Quaternion.identity) as GameObject;
            break;	
        case 103:
            go = Instantiate ( Resources.Load("Character/ZombieBoo"), position, Quaternion.identity) as GameObject;			
            break;
        // Any other index spawns nothing and leaves this object enabled, so polling goes on.
        default:				
            return;
        }
		
        if( go != null)
        {			
            PlayerInfo playerInfo = ZombieServer.instance.GetPlayerInfo( senderID);					
            if( playerInfo != null)
            {							
                _zombiePlayer = go.GetComponent<ZombiePlayer>();				
                _zombiePlayer.SetupMessage(uiPanel, playerInfo.nickname, message, playerInfo.profile_image_url);				
            }
        }
        // This runs even when the sender's info was missing, so one message ends polling whether
        // or not the zombie got a label.
        gameObject.SetActive(false);
    }
	
	
    void DisableInfection()
    {
        gameObject.SetActive( false);
    }
}
