/*
 * Waits for a "SpawnBackground" message to run the inherited background spawn, then hides every
 * sector and shows sector 0.
 */
using UnityEngine;

public class SpawnBackgroundBoss : SpawnBackground {

    void OnEnable()
    {
        Messenger.AddListener ("SpawnBackground", Spawn);
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener ("SpawnBackground", Spawn);
    }
	
    /// <summary>
    /// This empty override stops the base Start from spawning a background when the scene loads.
    /// </summary>
    public override void Start () {		
			
    }
	
    // Update is called once per frame
    void Update () {
		
    }
	
    void Spawn()
    {
        base.Start();
        Messenger.Broadcast("InvisibleSectors", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int, bool>.Broadcast ("VisibleSector", 0, true, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
