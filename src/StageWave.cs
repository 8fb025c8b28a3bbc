/*
 * Runs one combat wave under a StageWaveRoot parent. Each frame it advances per-entry spawn
 * timers, spawns zombies where the spawn function table places them, ticks boss timers and checks
 * whether the wave is cleared. While the wave is enabled, kill, boss death and score messages
 * update its counters. On clear it may award a time bonus, then either restarts its counters or
 * hides itself and asks the root for the next wave.
 */
using UnityEngine;

using stage.zombie.spawn;

public class StageWave : MonoBehaviour
{
    private StageWaveRoot _root;
    private float _elapsedTime;
    private int _totalSpawned, _currentSpawned;
    private int _killCount, _waveScore;

    public float viewSize;
    public int waveCount;
    public int waveScore;
    public float waveTime;
    public int waveTimeBonus;
    public int turboLimit;

    public bool isInfinity;

    public info[] waveZombies;
    public Boss[] boss;

    public float wavePointPower = 1.0f;

    [HideInInspector]
    public function spawnPosition = new function();

    /// <summary>
    /// Every boss must be dead first. After that, any one of kill count, elapsed time or (when
    /// waveScore is nonzero) the score gathered ends the wave, so with no bosses only that second
    /// part matters.
    /// </summary>
    public bool ClearedWave
    {
        get
        {
            for (int i = 0; i < boss.Length; i++)
            {
                if (!boss[i].isDead)
                    return false;
            }

            return (_killCount >= waveCount ||
                    _elapsedTime >= waveTime ||
                    (waveScore != 0 && _waveScore >= waveScore));
        }
    }

    private void OnEnable()
    {
        Messenger.AddListener("KillZombie", KillZombie);
        Messenger<int>.AddListener("BossDeath", BossDeath);

        Messenger<int, int>.AddListener("AddStageScore", AddWaveScore);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("KillZombie", KillZombie);
        Messenger<int>.RemoveListener("BossDeath", BossDeath);

        Messenger<int, int>.RemoveListener("AddStageScore", AddWaveScore);
    }

    private void Start()
    {
        _root = transform.parent.GetComponent<StageWaveRoot>();

        AdjustSize(_root.StageWaveCenter, _root.StageWaveViewMax, _root.StageWaveViewMin);

        Messenger<float>.Broadcast("ResetViewSize", viewSize, MessengerMode.DONT_REQUIRE_LISTENER);

        Debug.Log("wave start view cneter = " + _root.StageWaveCenter + "    size = " + viewSize);
    }

    /// <summary>
    /// Widens viewSize by however far the player stands outside center ± (viewSize + 5), then
    /// clamps it to [min, max]. For example, with center 0, viewSize 10 and player x 20, x clamps
    /// to 15, so viewSize becomes 15.
    /// </summary>
    private void AdjustSize(float center, float max, float min)
    {
        Vector3 pos = Vector3.zero;

        if (_root.player != null)
        {
            pos = _root.player.transform.position;
        }

        Vector3 tmpPos = pos;
        tmpPos.x = Mathf.Clamp(tmpPos.x, center - (viewSize + 5), center + (viewSize + 5));

        if (tmpPos.x != pos.x)
        {
            viewSize += Mathf.Abs(tmpPos.x - pos.x);
        }

        viewSize = viewSize < min ? min : viewSize;
        viewSize = viewSize > max ? max : viewSize;
    }

    private void processAtSpawnZombie() {
        _currentSpawned++;
        _totalSpawned++;
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;

        // While fewer than turboLimit zombies are alive, spawn timers run three times faster; the
        // wave clock below still uses the plain frame time.
        if (_currentSpawned < turboLimit)
        {
            deltaTime = deltaTime * 3;
        }

        for (int i = 0; i < waveZombies.Length; i++)
        {
            // info is a class, so changing item.currentTime changes the array entry itself.
            info item = waveZombies[i];

            item.currentTime += deltaTime;

            if (item.currentTime >= item.spawnTime)
            {
                Vector3 spawnPos = spawnPosition.call(item.spawnType, ref _root, viewSize);

                WaveZombie zombieInfo = _root.GetZombieInfo(item.key);

                item.spawn(zombieInfo, spawnPos, wavePointPower);

                item.currentTime = 0;

                processAtSpawnZombie();
            }
        }

        _elapsedTime += Time.deltaTime;

        for (int i = 0; i < boss.Length; i++)
        {
            boss[i].Update(Time.deltaTime);
        }

        if (ClearedWave)
        {
            if (_elapsedTime < waveTime)
            {
                // The cast truncates before multiplying: 14.7 seconds left with a bonus of 10
                // gives 14 * 10 = 140.
                int addTime = ((int)(waveTime - _elapsedTime) * waveTimeBonus);
                Messenger<int>.Broadcast("AddTimeBonus", addTime, MessengerMode.DONT_REQUIRE_LISTENER);
            }

            NextWave();
        }
    }

    private void KillZombie()
    {
        _killCount++;
        _currentSpawned--;
    }

    private void BossDeath(int bossId)
    {
        for (int i = 0; i < boss.Length; i++)
        {
            if (boss[i].bossId == bossId)
            {
                boss[i].isDead = true;
            }
        }
    }

    private void AddWaveScore(int assist, int score)
    {
        _waveScore += score;
    }

    public void NextWave()
    {
        // An infinite wave restarts its counters and never deactivates; boss state carries over.
        if (isInfinity)
        {
            _elapsedTime = 0;
            _killCount = 0;
            _waveScore = 0;
        }
        else
        {
            Messenger.Broadcast("WaveEnd", MessengerMode.DONT_REQUIRE_LISTENER);

            gameObject.SetActive(false);

            _root.NextWave();
        }
    }
}
