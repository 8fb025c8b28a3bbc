/*
 * On a "SpawnSentrygun" message, looks up the selected sentry gun among the owned ones and loads
 * its prefab by the name in game data. It places the gun slightly forward of the origin. In
 * Survival mode it also tries to spend a cart consumable to add a cart.
 */
using UnityEngine;



public class SpawnSentrygun : MonoBehaviour {
	
    void OnEnable()
    {
        Messenger.AddListener ("SpawnSentrygun", Spawn);
    }
	
    void OnDisable()
    {
        Messenger.RemoveListener ("SpawnSentrygun", Spawn);
    }


    void Spawn()
    {	
        int itemCode = ZombieServer.instance.selectedSentrygun;
        // A code of 0 spawns nothing.
        if( itemCode != 0 )
        {
            OwnedSentrygun own = ZombieServer.instance.GetOwendSentrygun( itemCode);
            if( own != null)
            {
                SentrygunData data = GameData.GetSentrygunData( own.index);
                if( data != null)
                {
                    GameObject prefab = Resources.Load("Sentrygun/"+data.prefab) as GameObject;
                    GameObject go = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation)	as GameObject;
                    go.name = "Sentrygun";
                    go.transform.position = new Vector3(0, 0, -0.5f);
                    // UseConsumable is evaluated last, so a cart consumable is spent only in
                    // Survival mode and only after the gun exists.
                    if( go != null && ZombieServer.instance.gameMode == GameMode.Survival && 
                        ZombieServer.instance.UseConsumable((int)ConsumableKey.SentrygunCart)) {
                        Instantiate (Resources.Load("Sentrygun/cart"));
                    }
                }
            }
        }
    }
}
