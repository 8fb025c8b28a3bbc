/*
 * Creates and replaces the local player character in response to messages. The character object is
 * built from a character index, either ahead of time on "PreloadPlayer" or on "SpawnPlayer".
 * "SpawnPlayer" then marks it alive once and announces "SpawnedPlayer". "RelayPlayer" swaps in a
 * different character at the old position and revives it. A separate set of pooled zombies can be
 * preloaded; while loaded they are held at y 10 and flagged dead on every frame until they are
 * cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnPlayer : MonoBehaviour {	
    /// <summary>
    /// The character currently tracked; "created" is true whenever this is non-null.
    /// </summary>
    GameObject player;
    /// <summary>
    /// Set on the first Spawn and not reset here, so later Spawn messages neither mark the player
    /// alive again nor rebroadcast "SpawnedPlayer".
    /// </summary>
    bool _isSpawned = false;
    /// <summary>
    /// Pooled zombies from PreloadZombie. Update parks them every frame, and ClearLoadedZombie
    /// returns them to the pool.
    /// </summary>
    List<GameObject> loadedZombieList = new List<GameObject>();
    public bool created { get { return player != null;}}
	
    void OnEnable()
    {
        Messenger.AddListener ("SpawnPlayer", Spawn);
        Messenger<int>.AddListener ("RelayPlayer", Relay);
        Messenger.AddListener ("PreloadPlayer", PreloadPlayer);
        Messenger.AddListener ("PreloadZombie", PreloadZombie);
        Messenger.AddListener ("ClearLoadedZombie", ClearLoadedZombie);
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener ("SpawnPlayer", Spawn);
        Messenger<int>.RemoveListener ("RelayPlayer", Relay);
        Messenger.RemoveListener ("PreloadPlayer", PreloadPlayer);
        Messenger.RemoveListener ("PreloadZombie", PreloadZombie);
        Messenger.RemoveListener ("ClearLoadedZombie", ClearLoadedZombie);
    }
	
    /// <summary>
    /// On every frame, lifts each loaded zombie to y 10 and keeps its Character flagged dead, so
    /// the zombies stay out of play until ClearLoadedZombie runs.
    /// </summary>
    void Update()
    {
        for( int i=0;i<loadedZombieList.Count;i++)
        {
            Vector3 temp = loadedZombieList[i].transform.position;
            temp.y = 10f;
            loadedZombieList[i].transform.position = temp;
            Character _character = loadedZombieList[i].GetComponent<Character>();
            if (_character != null) {
                _character.isDead = true;
            }
        }
    }
	
    /// <summary>
    /// Instantiates the character for an index at this spawner's position and rotation and records
    /// it as the player. Indexes outside 102 to 109, including 101, fall back to BraveJoe.
    /// </summary>
    GameObject _getPlayer(int index)
    {
        GameObject go = null;

        switch (index) {
        case 102:
            go = Instantiate (Resources.Load("Character/LovlySue"), transform.position, transform.rotation) as GameObject;
            break;
        case 103:
            go = Instantiate (Resources.Load("Character/DiejoBoo"), transform.position, transform.rotation) as GameObject;
            break;
        case 104:
            go = Instantiate (Resources.Load("Character/GiantKing"), transform.position, transform.rotation) as GameObject;
            break;
        case 105:
            go = Instantiate (Resources.Load("Character/BalleriNa"), transform.position, transform.rotation) as GameObject;
            break;
        case 106:
            go = Instantiate (Resources.Load("Character/KillerZap"), transform.position, transform.rotation) as GameObject;
            break;
        case 107:
            go = Instantiate (Resources.Load("Character/InfectedSue"), transform.position, transform.rotation) as GameObject;
            break;
        case 108:
            go = Instantiate (Resources.Load("Character/InfectedKing"), transform.position, transform.rotation) as GameObject;
            break;
        case 109:
            go = Instantiate (Resources.Load("Character/AlviriaIn"), transform.position, transform.rotation) as GameObject;
            break;
        default:
            go = Instantiate (Resources.Load ("Character/BraveJoe"), transform.position, transform.rotation) as GameObject;
            break;
        }

        // A null result leaves the previously tracked player in place.
        if(go != null)
        {				
            player = go;			
        }
        return go;
    }
	
    void Spawn()
    {
        // A player already built by PreloadPlayer is reused instead of a second one being created.
        if (!created) {
            _getPlayer(ZombieServer.instance.selectedCharacter);
        }
        if (!_isSpawned) {
            _isSpawned = true;
            player.GetComponent<Player>().isDead = false;
			
            Messenger.Broadcast("SpawnedPlayer");			
        }
    }
	
    /// <summary>
    /// Keeps the old character's position, destroys it, sends the new index to the server and
    /// re-enables the stage, all before building the replacement at that position.
    /// </summary>
    void Relay(int index)
    {
        Vector3 newPosition = player.gameObject.transform.position;
        Destroy (player.gameObject);
		
        ZombieServer.instance.RelayCharacter( index);
        Messenger<bool>.Broadcast ("EnableStage", true);
		
        GameObject go = _getPlayer (index);
        go.transform.position = newPosition;
        go.GetComponent<Character>().isDead = true;
        go.SendMessage ("Revive");			
		
        Debug.Log("relay chara pos ============> "+go.transform.position);
		
        // "RelayEnd" is sent last, so listeners such as the sector control can find the new
        // Player-tagged object by tag.
        Messenger.Broadcast ("RevivePlayer", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger.Broadcast ("RelayEnd", MessengerMode.DONT_REQUIRE_LISTENER);			
		
    }
	
	
    /// <summary>
    /// Builds the selected character without marking it alive, so a later Spawn reuses it.
    /// </summary>
    void PreloadPlayer()
    {
        _getPlayer(ZombieServer.instance.selectedCharacter);
    }
	
    /// <summary>
    /// Spawns one pooled instance of each of the four zombie prefabs at this spawner's y and z.
    /// </summary>
    void PreloadZombie()
    {
        string[] names = new string[]{"Character/ZombieBlue_00", "Character/ZombieGreen_00", "Character/ZombieKids", "Character/ZombieBigGreen"};
        for( int i=0;i<names.Length;i++)
        {
            GameObject go = Resources.Load(names[i]) as GameObject;

            Vector3 tempPos = gameObject.transform.position;					
            // This is the integer overload, so x is one of 0 through 4, not a continuous value.
            tempPos.x = Random.Range(0, 5);
            loadedZombieList.Add(PoolManager.Pools ["Zombie"].Spawn (go.transform, tempPos, Quaternion.identity).gameObject);
        }
    }
	
    /// <summary>
    /// Returns every preloaded zombie to the pool and empties the list, which also ends Update's
    /// per-frame parking.
    /// </summary>
    void ClearLoadedZombie()
    {
        for( int i=0;i<loadedZombieList.Count;i++)
        {
            PoolManager.Pools ["Zombie"].Despawn (loadedZombieList [i].transform);
        }
        loadedZombieList.Clear();
    }
}
