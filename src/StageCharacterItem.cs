/*
 * Drops a character-specific item box near the current view at regular intervals for characters
 * 107, 108 and 109. The item and state are chosen when the player spawns or a relay ends.
 * "ResetViewSize" also chooses them again and starts the wave timer, and "WaveEnd" stops it.
 * During a wave, a helicopter sound plays 1.5 seconds before each drop; the box then falls at a
 * random x around the view center, paired with an on-screen guide.
 */
using UnityEngine;

public class StageCharacterItem : MonoBehaviour {

    enum Action
    {
        none = 0,
        play_sound,
        spawn_item
    }
	
    /// <summary>
    /// Taken from the first value of each "ViewBound" message; drop positions are centered here.
    /// </summary>
    [HideInInspector] public float center;
    /// <summary>
    /// The half-width from "ResetViewSize"; drops land up to size + 5 on either side of center.
    /// </summary>
    [HideInInspector] public float size;
	
    /// <summary>
    /// Seconds since the last drop; reset to 0 after each drop and at wave end.
    /// </summary>
    float spawnTime = 0f;
    bool playSound = false;
    bool playWave = false;	
    /// <summary>
    /// Cycles between play_sound and spawn_item during a wave; none means no drops.
    /// </summary>
    Action state = Action.none;
	
    public CharacterSpecialItem item;
	
    void OnEnable()
    {
        Messenger.AddListener ("WaveEnd", WaveEnd);
        Messenger.AddListener ("RelayEnd", selectItem);
        Messenger.AddListener ("SpawnedPlayer", selectItem);
        Messenger<float>.AddListener ("ResetViewSize", resetViewSize);
        Messenger<float, float, float>.AddListener ("ViewBound", viewBoundInfo);
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener ("WaveEnd", WaveEnd);
        Messenger.RemoveListener ("RelayEnd", selectItem);
        Messenger.RemoveListener ("SpawnedPlayer", selectItem);
        Messenger<float>.RemoveListener ("ResetViewSize", resetViewSize);
        Messenger<float, float, float>.RemoveListener ("ViewBound", viewBoundInfo);
    }
	
    // Use this for initialization
    void Start () {
		
    }
	
    // Update is called once per frame
    void Update () {
        // The timer keeps running across both states. For example, with SpawnTime 10 the sound
        // fires at 8.5 s, the box drops at 10 s, and the cycle restarts from 0.
        if( playWave)
        {
            switch (state) {
            case Action.none:
                break;
            case Action.play_sound:
                spawnTime += Time.deltaTime;
                if( !playSound && spawnTime >= item.SpawnTime - 1.5f )
                {
                    GameObject soundPrefab = Resources.Load ("Audio/AudioHelicopter") as GameObject;
                    PoolManager.Pools["Audio"].Spawn( soundPrefab.transform, Vector3.zero, Quaternion.identity);
                    state = Action.spawn_item;
                }
                break;
            case Action.spawn_item:
                spawnTime += Time.deltaTime;
                if( spawnTime >= item.SpawnTime)
                {
                    spawn();
                    spawnTime = 0f;
                    playSound = false;
                    state = Action.play_sound;
                }	
                break;
            }
        }
    }
	
	
    /// <summary>
    /// Characters other than 107 to 109 get state none, so nothing drops; item keeps its previous
    /// value.
    /// </summary>
    void selectItem()
    {
        switch(ZombieServer.instance.selectedCharacter)
        {
        case 107:
            item = GameData.inspectedSueItem;
            state = Action.play_sound;
            break;
        case 108:
            item = GameData.inspectedKingItem;
            state = Action.play_sound;
            break;
        case 109:
            item = GameData.alviriaInItem;
            state = Action.play_sound;
            break;
        default:
            state = Action.none;
            break;
        }
    }
	
    public void WaveEnd()
    {
        spawnTime = 0f;
        playSound = false;
        playWave = false;
    }
	
    /// <summary>
    /// Stores the half-width, chooses the item again and starts the wave. spawnTime is not reset
    /// here, so time already counted before a WaveEnd still applies.
    /// </summary>
    public void resetViewSize( float _size)
    {
        size = _size;
        selectItem();
        playWave = true;
    }
	
    /// <summary>
    /// Only the center is kept; min and max are not stored.
    /// </summary>
    public void viewBoundInfo( float _center, float min, float max)
    {
        center = _center;
    }
	
    /// <summary>
    /// Takes an item box from the ItemBox pool and picks x uniformly in center ± (size + 5); for
    /// example, center 20 and size 10 give 5 to 35. The box drops from height 6, and a GUI guide at
    /// the same x is linked to it.
    /// </summary>
    public void spawn()
    {
        GameObject prefab;	
        Transform tr;
		
        prefab = Resources.Load (item.prefabPath) as GameObject;
		
        tr = PoolManager.Pools["ItemBox"].Spawn( prefab.transform);
		
		
        if( tr != null)
        {			
            float xPos = Random.Range( center - (size + 5), center + (size + 5));
			
            GameObject goItemGuide = Resources.Load("GUI/ItemGuide") as GameObject;
            Transform itemGuide = PoolManager.Pools["GUI"].Spawn( goItemGuide.transform);
            itemGuide.GetComponent<UIItemGuide>().xPos = xPos;
			
            tr.transform.position = new Vector3(xPos, 6f, -1);
            tr.transform.rotation = prefab.transform.rotation;
            tr.GetComponent<ItemBox>().itemGuide = itemGuide.gameObject;
        }
    }
}
