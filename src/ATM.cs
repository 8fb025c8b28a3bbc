/*
 * Pays the player gold at intervals while the player stands within range along the x axis. Awake
 * takes the cool time for the equipped level and, from the hit decision, the radius and the gold
 * per payout. Update runs the timer and, once it is due and the player is in range, plays the
 * effects and broadcasts AddAcquireGold. Player death pauses the timer, and revival resumes it
 * with a freshly found player.
 */
using UnityEngine;

public class ATM : SentrygunElement {
    public GameObject particle;
    public AudioSource sound;

    float _coolTime;

    float _elapsedTime;
    bool _isDeadPlayer;

    int _acquiredGold;
    GameObject player;
    float effectRadius;

    public override void Awake()
    {
        base.Awake();
        SentrygunData sentrygunData = GameData.GetSentrygunData(this.index);
        int level = ZombieServer.instance.EquippedSentrygunLevel();
        if (level > 0)
        {
            _coolTime = sentrygunData.coolTime[level - 1];
        }
        else
        {
            _coolTime = sentrygunData.coolTime[0];
        }

        HitDecision hitDecision = GameData.GetHitDecision(this.index);
        effectRadius = hitDecision.range;  // effect distance
        // The hit decision's damage field is reused here as the gold amount per payout.
        _acquiredGold = hitDecision.damage;
    }

    void OnEnable()
    {
        Messenger.AddListener("RevivePlayer", RevivePlayer);
        Messenger.AddListener("PlayerDead", PlayerDead);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("RevivePlayer", RevivePlayer);
        Messenger.RemoveListener("PlayerDead", PlayerDead);
    }

    // Use this for initialization
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (_isDeadPlayer || hp.isDead)
        {
            return;
        }

        _elapsedTime += Time.deltaTime;
        // When the timer is due but the player is out of range, the timer is not reset, so the
        // payout fires on the first frame the player comes back within range.
        if (_elapsedTime >= _coolTime)
        {
            // Only horizontal distance counts: with radius 3, the player at x=5 and the ATM at x=2
            // gives 3, which still pays.
            float distance = Mathf.Abs(player.transform.position.x - this.transform.position.x);
            if (distance <= effectRadius)
            {
                AddAcquireGold();
                _elapsedTime = 0;
            }
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(_elapsedTime / _coolTime);
    }

    void RevivePlayer()
    {
        _isDeadPlayer = false;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void PlayerDead()
    {
        _isDeadPlayer = true;
    }

    void AddAcquireGold()
    {
        ParticleSystem ps = particle.GetComponent<ParticleSystem>();
        if (ps != null)
        {
            ps.Play(true);
            sound.Play();
        }

        Messenger<int>.Broadcast("AddAcquireGold", _acquiredGold, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
