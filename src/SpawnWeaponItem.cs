/*
 * Drops weighted-random weapon boxes like the default item spawner, but only for weapons present
 * in ZombieServer.instance.weaponList, and with shorter intervals as more weapons are owned.
 * _resetList builds the running-total list, the interval reduction and a fresh timer. It runs on
 * Start and again on every RelayEnd message, so the list follows the current weapon list. Update
 * counts time and plays a helicopter sound 2 seconds early. At each drop it rolls against the
 * totals, spawns the box and its screen guide, and picks a new interval.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SpawnWeaponItem : MonoBehaviour
{
    public float respawnTimeMin = 1.0f;
    public float respawnTimeMax = 10.0f;
    public float respawnTimeReduce = 0.1f;
    public string itemGuide;
    public float initTime;
    public SpawnItem[] items;

    private float _elapsedTime;
    private float _spawnTime;
    private int _range;
    private float _reduce;
    private List<SpawnItem> _spawnItems = new List<SpawnItem>();

    private StageWaveRoot _root;
    private float _viewSize;
    private bool _isPlaySound;

    private void OnEnable()
    {
        Messenger<float>.AddListener("ResetViewSize", ResetViewSize);
        Messenger.AddListener("RelayEnd", RelayEnd);
    }

    private void OnDisable()
    {
        Messenger<float>.RemoveListener("ResetViewSize", ResetViewSize);
        Messenger.RemoveListener("RelayEnd", RelayEnd);
    }

    /// <summary>
    /// The list is cleared first, so repeated RelayEnd calls do not stack entries.
    /// </summary>
    private void _resetList()
    {
        _spawnItems.Clear();

        _root = transform.parent.GetComponent<StageWaveRoot>();
        _range = 0;
        int usedRandom = ZombieServer.instance.usedRandomConsumable;
        for (int i = 0; i < items.Length; ++i)
        {
            var item = items[i];
            WaveItemBox itemBox = _root.GetItemBoxInfo(item.key);
            if (itemBox != null)
            {
                // The typeCode from the item box info is joined after 101 to form the weaponList
                // key, e.g. 005 gives 101005.
                int resultCode = int.Parse(string.Concat("101", itemBox.typeCode));
                if (ZombieServer.instance.weaponList.ContainsKey(resultCode))
                {
                    var ratio = item.ratio;
                    // Minigun and Lasergun weights each get their own random-consumable bonus from
                    // GameData.constantInts.
                    if (usedRandom == (int)RandomConsumableKey.MinigunRate && item.key == "Minigun")
                    {
                        ratio += GameData.constantInts[usedRandom.ToString()];
                    }
                    else if (usedRandom == (int)RandomConsumableKey.LasergunRate && item.key == "Lasergun")
                    {
                        ratio += GameData.constantInts[usedRandom.ToString()];
                    }

                    // E.g. owned weights 4 and 6 give totals 4 and 10 with _range 10; unowned
                    // weapons add nothing.
                    _range += ratio;
                    // The running total goes into an entry of the list's own, so the asset weight
                    // stays for the next rebuild.
                    SpawnItem total = new SpawnItem();
                    total.key = item.key;
                    total.ratio = _range;
                    _spawnItems.Add(total);
                }
            }
        }

        // Owned codes are counted from 101003 upward, and the count stops at the first missing
        // one. E.g. owning 101003 and 101004 but not 101005 gives 2 × 0.1 = 0.2 with the default
        // reduce.
        _reduce = 0.0f;
        for (int i = 3; i < 10; ++i)
        {
            int resultCode = int.Parse(string.Concat("101", string.Format("{0:000}", i)));
            if (ZombieServer.instance.weaponList.ContainsKey(resultCode))
            {
                // The reduction is counted anew on every rebuild; the fields keep their own values.
                _reduce += respawnTimeReduce;
            }
            else
            {
                break;
            }
        }

        _elapsedTime = initTime;
        // With the default times and a 0.2 reduction, the interval is drawn from 0.8 to 9.8
        // seconds.
        _spawnTime = UnityEngine.Random.Range(respawnTimeMin - _reduce, respawnTimeMax - _reduce);
    }

    private void Start()
    {
        _resetList();
    }

    // Update is called once per frame
    private void Update()
    {
        _elapsedTime += Time.deltaTime;

        if (_isPlaySound == false && _elapsedTime >= _spawnTime - 2.0f)
        {
            GameObject obj = Resources.Load("Audio/AudioHelicopter") as GameObject;
            PoolManager.Pools["Audio"].Spawn(obj.transform, transform.position, transform.rotation);

            _isPlaySound = true;
        }

        if (_elapsedTime >= _spawnTime)
        {
            // The roll runs from 1 to _range; with no owned weapons the list is empty and nothing
            // drops.
            int ratio = UnityEngine.Random.Range(1, _range + 1);

            for (int i = 0; i < _spawnItems.Count; ++i)
            {
            	if (ratio <= _spawnItems[i].ratio)
            	{
                    WaveItemBox item = _root.GetItemBoxInfo(_spawnItems[i].key);
                    if (item != null)
                    {
                        GameObject prefab = Resources.Load(item.prefab) as GameObject;
                        Transform spawnedObject = PoolManager.Pools["ItemBox"].Spawn(prefab.transform);
                        if (spawnedObject != null)
                        {
                            float xPos = UnityEngine.Random.Range(_root.StageWaveCenter - (_viewSize + 6.0f), _root.StageWaveCenter + (_viewSize + 6.0f));

                            GameObject guide = Resources.Load(itemGuide) as GameObject;
                            Transform guideObject = PoolManager.Pools["GUI"].Spawn(guide.transform);
                            guideObject.GetComponent<UIItemGuide>().xPos = xPos;

                            spawnedObject.transform.position = new Vector3(xPos, 6.0f, -1.0f);
                            spawnedObject.transform.rotation = prefab.transform.rotation;
                            // The guide link lets the box send OnItemDestroy when it despawns.
                            spawnedObject.GetComponent<ItemBox>().itemGuide = guideObject.gameObject;
                        }
                    }
                    break;
            	}
            }

            _elapsedTime = 0.0f;
            _spawnTime = UnityEngine.Random.Range(respawnTimeMin - _reduce, respawnTimeMax - _reduce);
            _isPlaySound = false;
        }
    }

    private void ResetViewSize(float viewSize)
    {
        _viewSize = viewSize;
    }

    /// <summary>
    /// Rebuilds against the current weapon list and restarts the timer from initTime.
    /// </summary>
    private void RelayEnd()
    {
        _resetList();
    }
}
