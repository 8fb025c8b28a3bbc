/*
 * Runs a stage split into sectors laid out along x. At load it measures each sector's model, hides
 * each center trigger, puts a sentry zone at each center and aligns the camera with sector 0.
 * After a clear, "InstallTriggerForNextSector" enables the next trigger, shows an arrow at its
 * left edge and widens the view toward it. Entering that trigger reaches OnStageTriggerEnter,
 * which advances currentSector, refits the view around the new center and starts the next round.
 * Other messages place the player and sentry gun, toggle sector models and set up a scenario boss.
 */
using UnityEngine;

/// <summary>
/// Inspector-set data for one sector; bound and sentryZone are filled in during Awake.
/// </summary>
[System.Serializable]
public class Sector {
    public GameObject model;
    public StageTrigger centerTrigger;
    public GameObject activeObjWhenClear;
    public GameObject deactiveObjWhenStart;
    public GameObject playParticleWhenClear;
    public GameObject stopParticleWhenStart;
    /// <summary>
    /// The union of the mesh renderer bounds under model, including inactive children.
    /// </summary>
    [HideInInspector] public Bounds bound;
    [HideInInspector] public GameObject sentryZone;
}

public class StageMapSectorControl : MonoBehaviour {
    /// <summary>
    /// Index of the sector in play; it starts at 0 and only grows, in OnStageTriggerEnter.
    /// </summary>
    int currentSector;
    /// <summary>
    /// Arrow marker placed at the next sector trigger's left edge while that trigger is waiting.
    /// </summary>
    GameObject centerToken;

    /// <summary>
    /// Found by tag in SpawnEnd and RelayEnd. InstallTriggerForNextSector and AdjustViewSize read
    /// it, so one of those two must have run first.
    /// </summary>
    [HideInInspector]GameObject player;
    public Sector[] sectors;
	
    void OnEnable()
    {
        Messenger.AddListener("InvisibleSectors", InvisibleSectors);
        Messenger<int, bool>.AddListener("VisibleSector", VisibleSector);
        Messenger.AddListener("InstallTriggerForNextSector", InstallTriggerForNextSector);
        Messenger.AddListener("SpawnEnd", SpawnEnd);
        Messenger.AddListener("RelayEnd", RelayEnd);
        Messenger.AddListener("FirstStageCenter", InitFirstStageCenter);
        Messenger.AddListener ("Scenario", Scenario);
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener("InvisibleSectors", InvisibleSectors);
        Messenger<int, bool>.RemoveListener("VisibleSector", VisibleSector);
        Messenger.RemoveListener ("InstallTriggerForNextSector", InstallTriggerForNextSector);
        Messenger.RemoveListener("SpawnEnd", SpawnEnd);
        Messenger.RemoveListener("RelayEnd", RelayEnd);
        Messenger.RemoveListener("FirstStageCenter", InitFirstStageCenter);
        Messenger.RemoveListener ("Scenario", Scenario);
    }

    /// <summary>
    /// Returns the smallest box that holds every MeshRenderer on the object and its children,
    /// inactive ones included. A null object, or one without renderers, gives a zero box at the
    /// origin. The first renderer found seeds the box, so the origin is not pulled in.
    /// GetComponentsInChildren also returns the root's own renderer, so it is merged twice, which
    /// changes nothing.
    /// </summary>
    Bounds ObjectMaxBounds(GameObject obj)
    {
        bool init = false;
        Bounds _bound = new Bounds(new Vector3(0,0,0), new Vector3(0, 0, 0));
        if( obj == null)
        {
            return _bound;
        }

        MeshRenderer renderer = obj.GetComponent<MeshRenderer>();
        if( renderer != null)
        {
            _bound.SetMinMax(renderer.bounds.min, renderer.bounds.max);				
            init = true;
        }

        MeshRenderer[] renderers = obj.GetComponentsInChildren<MeshRenderer>(true);
        for(int i=0;i<renderers.Length;i++)
        {
            if(renderers[i] != null)
            {				
                // Grows the box one axis at a time; for example, a current x of 0..10 and a child
                // at -2..4 become -2..10.
                if( init)
                {
                    float _min_x = _bound.min.x;
                    float _min_y = _bound.min.y;
                    float _min_z = _bound.min.z;
						
                    if( _bound.min.x > renderers[i].bounds.min.x)
                    {
                        _min_x = renderers[i].bounds.min.x;
                    }
						
                    if( _bound.min.y > renderers[i].bounds.min.y)
                    {
                        _min_y = renderers[i].bounds.min.y;
                    }
						
                    if( _bound.min.z > renderers[i].bounds.min.z)
                    {
                        _min_z = renderers[i].bounds.min.z;
                    }																			
						
                    float _max_x = _bound.max.x;
                    float _max_y = _bound.max.y;
                    float _max_z = _bound.max.z;
						
                    if( _bound.max.x < renderers[i].bounds.max.x)
                    {
                        _max_x = renderers[i].bounds.max.x;
                    }
						
                    if( _bound.max.y < renderers[i].bounds.max.y)
                    {
                        _max_y = renderers[i].bounds.max.y;
                    }
						
                    if( _bound.max.z < renderers[i].bounds.max.z)
                    {
                        _max_z = renderers[i].bounds.max.z;
                    }
						
                    _bound.SetMinMax( new Vector3(_min_x, _min_y, _min_z),
                                     new Vector3(_max_x, _max_y, _max_z) );
                }
                else
                {
                    _bound.SetMinMax( renderers[i].bounds.min, renderers[i].bounds.max);
                    init = true;
                }						
            }
        }

        return _bound;
    }
	
    void Awake()
    {
        currentSector = 0;
        for(int i=0;i<sectors.Length;i++)
        {
            sectors[i].bound = ObjectMaxBounds(sectors[i].model);
            // Triggers start hidden; only InstallTriggerForNextSector turns one on.
            sectors[i].centerTrigger.gameObject.SetActive(false);
            sectors[i].sentryZone = Instantiate( Resources.Load ("Mode/sentryZone")) as GameObject;
            // Parenting to the model makes the zone show and hide with its sector. It sits at the
            // trigger's x, just above the floor and toward the camera.
            sectors[i].sentryZone.transform.parent = sectors[i].model.transform;
            sectors[i].sentryZone.transform.position = new Vector3( sectors[i].centerTrigger.transform.position.x, 0.01f, -1.5f);
        }
		
        Instantiate( Resources.Load("Particle/PS_Run") );
        centerToken = Instantiate ( Resources.Load ("Particle/arrow_zone")) as GameObject;
        centerToken.SetActive(false);
    }
	
    /// <summary>
    /// Moves only the camera's x to sector 0's center; y and z keep their scene values. At least
    /// one sector is required.
    /// </summary>
    void Start()
    {        
        Vector3 firstCenter = sectors[0].centerTrigger.gameObject.transform.position;
        Vector3 cameraPos = Camera.main.transform.position;
        cameraPos.x = firstCenter.x;
        Camera.main.transform.position = cameraPos;
    }
	
    // Update is called once per frame
    void Update () {

    }
	
    /// <summary>
    /// Hides every sector model; the boss background path then shows sector 0 through
    /// VisibleSector.
    /// </summary>
    void InvisibleSectors()
    {				
        for(int i=0;i<sectors.Length;i++)
        {
            if( sectors[i].model != null) {
                sectors[i].model.SetActive(false);
            }
        }
    }
	
    /// <summary>
    /// Expects a valid sector index; a null model is skipped.
    /// </summary>
    void VisibleSector(int sector, bool value)
    {
        if( sectors[sector].model != null) {
            sectors[sector].model.SetActive(value);
        }
    }

    /// <summary>
    /// Projects the sector's min corner, at its mid depth clamped to 10 through 20, to the left
    /// screen edge to find the camera's half view width there. It returns how far the sector's
    /// half-width exceeds that; for example, extents 30 and half view 12 give 18.
    /// </summary>
    float MaxViewSizeOfSector(Bounds bound)
    {
        Vector3 pos = bound.min;     
        pos.z = Mathf.Lerp(bound.min.z, bound.max.z, 0.5f);
        pos.z = Mathf.Clamp ( pos.z, 10f, 20f);
        Vector3 port = Camera.main.WorldToViewportPoint(pos);
        port.x = 0;
        Vector3 world = Camera.main.ViewportToWorldPoint(port);
        float halfForPlayer = Camera.main.transform.position.x - world.x;
        return bound.extents.x - halfForPlayer;
    }


    /// <summary>
    /// Widens the half-width until the player fits. The allowed range is newCenter ± (newSize + 5),
    /// and an overshoot is added to the size. For example, center 50, size 0 and player x 40 give a
    /// range of 45..55, and the size becomes 5.
    /// </summary>
    float AdjustViewSize(float newCenter, float newSize)
    {
        Transform transform = player.transform;
        Vector3 position = transform.position;

        position.x = Mathf.Clamp(position.x, newCenter - (newSize + 5f), newCenter + (newSize + 5f));
        if(position.x != transform.position.x)
        {
            newSize += Mathf.Abs(position.x - transform.position.x);
        }
        return newSize;
    }


    /// <summary>
    /// Puts the player 10 units left of the current sector center at height 2. It sets the player's
    /// move center, move target and the camera's view center to that x, and moves a tagged sentry
    /// gun, if present, onto it.
    /// </summary>
    void SpawnEnd()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        Vector3 center = sectors[currentSector].centerTrigger.gameObject.transform.position;
        player.transform.position = new Vector3( center.x-10f, 2f, 0f);
        player.GetComponent<Player>().moveCenter = center.x;

        player.GetComponent<EventMovePlayer>().endPosX = center.x;

        GameObject sentrygun = GameObject.FindGameObjectWithTag("SentryGun");
        if( sentrygun != null)
        {
            sentrygun.transform.position = new Vector3( center.x, 0f, -0.5f);
        }

        PlayerCamera _camera = Camera.main.GetComponent<PlayerCamera>();
        _camera.viewCenter = center.x;

    }

    void RelayEnd()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }
	
    void InstallTriggerForNextSector()
    {            
        // With no next sector nothing is installed, so the last sector never enables a trigger.
        if( currentSector +1 >= sectors.Length)
        {
            Debug.Log("invalid sector index!!");
            return;
        }

        if( sectors[currentSector].activeObjWhenClear != null)
        {
            sectors[currentSector].activeObjWhenClear.SetActive(true);
        }

        if( sectors[currentSector].playParticleWhenClear != null)
        {
            sectors[currentSector].playParticleWhenClear.SetActive(true);
        }
        
        GameObject  nextSectorTrigger = sectors[currentSector+1].centerTrigger.gameObject;
        nextSectorTrigger.SetActive(true);		
        // Configures the trigger to report start_wave to this object; OnStageTriggerEnter handles
        // that value.
        sectors[currentSector+1].centerTrigger.value = StageTriggerEvent.start_wave;
        sectors[currentSector+1].centerTrigger.eventReceiver = this.gameObject;

        centerToken.SetActive(true);
        Vector3 tempToken = centerToken.transform.position;
        // The arrow sits at the trigger box's left edge; for example, a trigger at x 100 that is 8
        // wide puts it at 96.
        float halfSize = sectors[currentSector+1].centerTrigger.GetComponent<BoxCollider>().bounds.size.x * 0.5f;
        tempToken.x = sectors[currentSector+1].centerTrigger.transform.position.x - halfSize;
        centerToken.transform.position = tempToken;
		
		
        // The view is centered between the player and the next trigger, with half the gap as
        // half-width; for example, a player at 40 and a trigger at 100 give center 70 and size 30.
        float halfDistance = Mathf.Abs(nextSectorTrigger.transform.position.x - player.transform.position.x ) * 0.5f;
        float adjustCenter = player.transform.position.x + halfDistance;

        float adjustSize = Mathf.Clamp(halfDistance, 0, halfDistance);

        Messenger<float, float>.Broadcast("AdjustView", adjustCenter, adjustSize, MessengerMode.DONT_REQUIRE_LISTENER);
        // The center also becomes the drop center in StageCharacterItem.
        Messenger<float, float, float>.Broadcast("ViewBound", adjustCenter, adjustSize, adjustSize, MessengerMode.DONT_REQUIRE_LISTENER);		
    }

    /// <summary>
    /// Reads the sector after the current one, so it must run while a next sector exists. It
    /// publishes the spacing as the view bound and the first-to-last center span for the minimap.
    /// </summary>
    void InitFirstStageCenter()
    {
        float first =  sectors[currentSector].centerTrigger.gameObject.transform.position.x;
        float next = sectors[currentSector+1].centerTrigger.gameObject.transform.position.x;
        float sectorDistance = Mathf.Abs(first - next);

        Messenger<float, float, float>.Broadcast("ViewBound", first, sectorDistance, 0f, MessengerMode.DONT_REQUIRE_LISTENER);

        float minX =  sectors[0].centerTrigger.transform.position.x;
        float maxX = sectors[sectors.Length-1].centerTrigger.transform.position.x;

        Messenger<float, float>.Broadcast("InitMiniMap", minX, maxX, MessengerMode.DONT_REQUIRE_LISTENER);
    }

    void OnStageTriggerEnter(StageTriggerEvent triggerEvent)
    {
        switch (triggerEvent) {
        case StageTriggerEvent.start_wave:
            // Advances first, so every use below refers to the sector just entered.
            currentSector++;
            GameObject centerTrigger = sectors[currentSector].centerTrigger.gameObject;
            centerTrigger.SetActive(false);
            centerToken.SetActive(false);

            if( sectors[currentSector].deactiveObjWhenStart != null)
            {
                sectors[currentSector].deactiveObjWhenStart.SetActive(false);
            }

            if( sectors[currentSector].stopParticleWhenStart != null)
            {
                sectors[currentSector].stopParticleWhenStart.SetActive(false);
            }

            GameObject currentSec = sectors[currentSector].centerTrigger.gameObject;
            float center = currentSec.transform.position.x ;
            // Starting from size 0, the view grows only as far as needed to keep the player within
            // center ± (size + 5).
            float size = AdjustViewSize(center, 0f);					
            // For the last sector the previous one is used instead, so sectorDistance is still the
            // spacing to a neighbour; for example, centers 100 and 160 give 60.
            int nextIndex = (currentSector+1)<(sectors.Length) ? (currentSector+1) : (currentSector-1);
            float nextCenter = sectors[nextIndex].centerTrigger.transform.position.x;
            float sectorDistance = Mathf.Abs(center - nextCenter);
            Messenger<float, float>.Broadcast("AdjustView", center, size, MessengerMode.DONT_REQUIRE_LISTENER);
            // Unlike the other broadcasts here, this one is sent with REQUIRE_LISTENER, so a round
            // listener such as StageModeBoss is expected to be enabled.
            Messenger.Broadcast("StartNextRound", MessengerMode.REQUIRE_LISTENER);
            Messenger<float, float, float>.Broadcast("ViewBound", center, sectorDistance, 0f, MessengerMode.DONT_REQUIRE_LISTENER);
            break;
        }
    }
	
    /// <summary>
    /// Spawns the scenario boss 12 units left of the current center at height 2 and preloads the
    /// player. It moves the player to the same spot, marks it alive, then preloads zombies. The tag
    /// search right after "PreloadPlayer" relies on that message having created the player.
    /// </summary>
    void Scenario()
    {
        Boss modeBoss = new Boss();
        modeBoss.modelPath = "Character/Boss";
        modeBoss.speed = 4.56f;
        GameObject go = modeBoss.Spawn();
        go.GetComponent<ZombieBoss>().ChangeZBossWeapon(WeaponZBoss.type.WeaponZBossScenario);

        Vector3 bossPos = sectors[currentSector].centerTrigger.transform.position;
        bossPos.x -= 12f;
        bossPos.y = 2f;
        bossPos.z = 0f; 
        go.transform.position = bossPos;

        Messenger.Broadcast("PreloadPlayer", MessengerMode.DONT_REQUIRE_LISTENER);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        player.transform.position = bossPos;			
        player.GetComponent<Player>().isDead = false;
        Messenger.Broadcast("PreloadZombie", MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
