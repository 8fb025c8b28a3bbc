/*
 * Periodically drops a weighted-random item box at a random x around the stage wave centre. Start
 * turns the item weights into running totals. Update counts time from initTime and plays a
 * helicopter sound 2 seconds before each drop. At the drop it rolls a number, spawns the chosen
 * box and its screen guide, and starts a new random interval. The ResetViewSize message sets how
 * wide the drop range is, and the parent must carry a StageWaveRoot.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class SpawnDefaultItem : MonoBehaviour
{
    public float respawnTimeMin = 1.0f;
    public float respawnTimeMax = 10.0f;
    public string itemGuide;
    public float initTime;
    public SpawnItem[] items;

    private float _elapsedTime;
    private float _spawnTime;
    private int _range;
    private List<SpawnItem> _spawnItems = new List<SpawnItem>();

    private StageWaveRoot _root;
    private float _viewSize;
    private bool _isPlaySound;

    private void OnEnable()
    {
        Messenger<float>.AddListener("ResetViewSize", ResetViewSize);
    }

    private void OnDisable()
    {
        Messenger<float>.RemoveListener("ResetViewSize", ResetViewSize);
    }

    private void Start()
    {
        _root = transform.parent.GetComponent<StageWaveRoot>();
        // Starting from initTime instead of zero brings the first drop forward by that much.
        _elapsedTime = initTime;
        _spawnTime = UnityEngine.Random.Range(respawnTimeMin, respawnTimeMax);

        _range = 0;
        int usedRandom = ZombieServer.instance.usedRandomConsumable;
        for (int i = 0; i < items.Length; ++i)
        {
            var item = items[i];

            var ratio = item.ratio;
            // The Power weight gets the PowerRate bonus from GameData.constantInts when that
            // random consumable is in use.
            if (usedRandom == (int)RandomConsumableKey.PowerRate && item.key == "Power")
            {
                ratio += GameData.constantInts[usedRandom.ToString()];
            }

            _range += ratio;
            // Each entry now holds the cumulative upper bound, e.g. weights 3, 5, 2 become 3, 8,
            // 10 with _range 10.
            item.ratio = _range;
            _spawnItems.Add(item);
        }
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
            // The integer Range excludes its upper bound, so the roll is 1 to _range; e.g. 6 with
            // bounds 3, 8, 10 picks the second entry.
            int ratio = UnityEngine.Random.Range(1, _range + 1);

            for (int i = 0; i < _spawnItems.Count; ++i)
            {
            	if (ratio <= _spawnItems[i].ratio)
            	{
                    WaveItemBox item = _root.GetItemBoxInfo(_spawnItems[i].key);
                    // An unknown key drops nothing, but the timer below still restarts.
                    if (item != null)
                    {
                        GameObject prefab = Resources.Load(item.prefab) as GameObject;
                        Transform spawnedObject = PoolManager.Pools["ItemBox"].Spawn(prefab.transform);
                        if (spawnedObject != null)
                        {
                            // With _viewSize 0, before any ResetViewSize arrives, the drop falls
                            // within 6 units of the centre.
                            float xPos = UnityEngine.Random.Range(_root.StageWaveCenter - (_viewSize + 6.0f), _root.StageWaveCenter + (_viewSize + 6.0f));

                            GameObject guide = Resources.Load(itemGuide) as GameObject;
                            Transform guideObject = PoolManager.Pools["GUI"].Spawn(guide.transform);
                            guideObject.GetComponent<UIItemGuide>().xPos = xPos;

                            spawnedObject.transform.position = new Vector3(xPos, 6.0f, -1.0f);
                            spawnedObject.transform.rotation = prefab.transform.rotation;
                            // Linking the guide lets the box send it OnItemDestroy when it
                            // despawns.
                            spawnedObject.GetComponent<ItemBox>().itemGuide = guideObject.gameObject;
                        }
                    }
                    break;
            	}
            }

            _elapsedTime = 0.0f;
            _spawnTime = UnityEngine.Random.Range(respawnTimeMin, respawnTimeMax);
            _isPlaySound = false;
        }
    }

    private void ResetViewSize(float viewSize)
    {
        _viewSize = viewSize;
    }
}
