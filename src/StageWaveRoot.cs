/*
 * Holds a stage's ordered waves plus lookup tables for zombies and item boxes. Awake takes every
 * level object that is active in the scene, hides it and queues it; Play shows the wave at the
 * current index, and each wave calls NextWave when it finishes. After the last wave it hides that
 * wave and, when a subWave root is set, activates it, hands over the player and sends it Play.
 * StartStage and RelayEnd broadcasts refresh the player reference, and ViewBound broadcasts set
 * the center and limits that the waves read.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class WaveZombie
{
    public string key;
    public string[] prefabs;
    public string spawnEffectPath;

    public int health;
    public float speed;
    public int damage;
    public int point;

    private int _index;

    /// <summary>
    /// Advances before reading, so with three prefabs successive calls return indexes 1, 2, 0, 1;
    /// with one prefab it always returns index 0.
    /// </summary>
    public string GetPrefab()
    {
        _index++;
        if (_index >= prefabs.Length)
        {
            _index = 0;
        }

        return prefabs[_index];
    }
}

[Serializable]
public class WaveItemBox
{
    public string key;
    public string prefab;
    public string typeCode;
}

public class StageWaveRoot : MonoBehaviour
{
    protected int _waveIndex;
    private float _StageCenter = 0.0f;

    protected List<GameObject> _waves = new List<GameObject>();
    private Dictionary<string, WaveZombie> _zombieList = new Dictionary<string, WaveZombie>();
    private Dictionary<string, WaveItemBox> _itemBoxList = new Dictionary<string, WaveItemBox>();

    public GameObject[] levels;
    public GameObject subWave;

    public WaveZombie[] zombies;
    public WaveItemBox[] itemboxes;

    [HideInInspector]
    public GameObject player;

    /// <summary>
    /// These unbounded defaults make StageWave's view size clamp do nothing until ViewBound
    /// supplies limits.
    /// </summary>
    private float _StageViewMax = float.MaxValue;
    private float _stageViewMin = float.MinValue;

    public float StageWaveCenter
    {
        get { return _StageCenter; }
        set { _StageCenter = value; }
    }

    public float StageWaveViewMax
    {
        get { return _StageViewMax; }
        set { _StageViewMax = value; }
    }

    public float StageWaveViewMin
    {
        get { return _stageViewMin; }
        set { _stageViewMin = value; }
    }

    private void Awake()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            // Levels that are inactive in the scene are skipped and never played.
            if (levels[i].activeSelf)
            {
                _waves.Add(levels[i]);

                levels[i].SetActive(false);
            }
        }

        if (subWave != null)
        {
            subWave.SetActive(false);
        }

        for (int i = 0; i < zombies.Length; i++)
        {
            // Dictionary.Add throws on a repeated key, so zombie and item box keys must be unique.
            _zombieList.Add(zombies[i].key, zombies[i]);
        }

        for (int i = 0; i < itemboxes.Length; i++)
        {
            _itemBoxList.Add(itemboxes[i].key, itemboxes[i]);
        }
    }

    private void OnEnable()
    {
        Messenger.AddListener("StartStage", StartStage);
        Messenger.AddListener("RelayEnd", RelayEnd);

        Messenger<float, float, float>.AddListener("ViewBound", ViewBoundInfo);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("StartStage", StartStage);
        Messenger.RemoveListener("RelayEnd", RelayEnd);

        Messenger<float, float, float>.RemoveListener("ViewBound", ViewBoundInfo);
    }

    public void Play()
    {
        if (_waveIndex < _waves.Count)
        {
            _waves[_waveIndex].SetActive(true);
        }
    }

    public void Stop()
    {
        if (_waveIndex < _waves.Count)
        {
            _waves[_waveIndex].SetActive(false);
        }
    }

    public void NextWave()
    {
        _waveIndex++;

        if (_waveIndex < _waves.Count)
        {
            Play();
        }
        else
        {
            _waves[_waveIndex - 1].SetActive(false);

            StartSubWave();
        }
    }

    /// <summary>
    /// Returns null for an unknown key, and info.spawn then spawns nothing.
    /// </summary>
    public WaveZombie GetZombieInfo(string key)
    {
        if (_zombieList.ContainsKey(key))
        {
            return _zombieList[key];
        }

        return null;
    }

    public WaveItemBox GetItemBoxInfo(string key)
    {
        if (_itemBoxList.ContainsKey(key))
        {
            return _itemBoxList[key];
        }

        return null;
    }

    /// <summary>
    /// Moves the index forward to the first wave with that name without activating it; if no name
    /// matches, the index ends past the last wave.
    /// </summary>
    public void SkipWave(string waveName)
    {
        while (_waveIndex < _waves.Count)
        {
            if (_waves[_waveIndex].name == waveName)
                break;
            _waveIndex++;
        }
    }

    private void StartStage()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void RelayEnd()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void ViewBoundInfo(float center, float max, float min)
    {
        StageWaveCenter = center;
        StageWaveViewMax = max;
        StageWaveViewMin = min;
    }

    private void StartSubWave()
    {
        if (subWave != null)
        {
            subWave.SetActive(true);
            // Without this, the sub root would learn the player only from StartStage or RelayEnd
            // broadcasts.
            subWave.GetComponent<StageWaveRoot>().player = player;
            subWave.SendMessage("Play", SendMessageOptions.DontRequireReceiver);

            Messenger.Broadcast("InstallTriggerForNextSector", MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
