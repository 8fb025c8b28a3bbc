/*
 * Each cool time, heals the player when the player is within range along x, playing its heal
 * animation and particle. As with the ATM, the timer waits past the cool time until the player is
 * in range, then fires and resets. Player death pauses the timer and idles the animation, revival
 * re-finds the player, and OnHealingEnd hides the particle and returns to idle.
 */
using UnityEngine;

public class Refrigerator : SentrygunElement
{
    public GameObject particle;
    float _elasedTime;
    float _coolTime = 120;
    bool _isPlayerDead;
    GameObject _player;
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
        effectRadius = hitDecision.range;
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
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (_isPlayerDead || hp.isDead)
        {
            return;
        }

        _elasedTime += Time.deltaTime;
        if (_elasedTime >= _coolTime)
        {
            // _player is cached in Start or on revival and is not looked up again here.
            float distance = Mathf.Abs(_player.transform.position.x - this.transform.position.x);
            if (distance <= effectRadius)
            {
                // The object is activated before Play so the particle system can run; OnHealingEnd
                // deactivates it again.
                particle.SetActive(true);
                particle.GetComponent<ParticleSystem>().Play(true);
                // The heal amount sent is the fixed value 10, not a value taken from the hit
                // decision.
                _player.SendMessage("Heal", 10, SendMessageOptions.DontRequireReceiver);

                animation.Play("heal");
                _elasedTime = 0;
            }
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(_elasedTime / _coolTime);
    }

    void RevivePlayer()
    {
        _isPlayerDead = false;
        _player = GameObject.FindGameObjectWithTag("Player");
    }

    void PlayerDead()
    {
        _isPlayerDead = true;
        animation.Play("idle");
    }

    void OnHealingEnd()
    {
        particle.SetActive(false);
        animation.Play("idle");
    }
}
