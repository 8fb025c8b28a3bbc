/*
 * Each cool time, plays its attack animation and effect and, if the player is within range along
 * x, stuns the player and broadcasts StunZombie with its position, radius and the player's stun
 * time. Unlike the ATM and Refrigerator, it resets the timer whether or not the player was in
 * range. Player death pauses the timer and switches to idle, and OnAttackAnimEnd also switches
 * back to idle.
 */
using UnityEngine;

public class Onaona : SentrygunElement {
    public GameObject particle;
    float _elasedTime;
    /// <summary>
    /// Awake assigns this from the level data in both of its branches.
    /// </summary>
    float _coolTime = 120;
    bool _isPlayerDead;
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
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (_isPlayerDead || hp.isDead)
        {
            return;
        }

        _elasedTime += Time.deltaTime;
        if (_elasedTime >= _coolTime)
        {
            StartStun();
            _elasedTime = 0;
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(_elasedTime / _coolTime);
    }

    void StartStun()
    {
        particle.SetActive(true);
        animation.Play("attack");

        // The player is looked up on every stun rather than cached, so a respawned player is found
        // without the revive handler doing it.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            float distance = Mathf.Abs(player.transform.position.x - this.transform.position.x);
            if (distance <= effectRadius)
            {
                player.SendMessage("PlayStun", SendMessageOptions.DontRequireReceiver);

                // The stun time broadcast to zombies is read from the player's own component, so
                // zombies and player share one duration.
                Player playerScript = player.GetComponent<Player>();
                Messenger<Vector3, float, float>.Broadcast(
                    "StunZombie", this.transform.position, effectRadius, playerScript.stunTime, MessengerMode.DONT_REQUIRE_LISTENER);
            }
        }
    }

    void RevivePlayer()
    {
        _isPlayerDead = false;
    }
    void PlayerDead()
    {
        _isPlayerDead = true;
        animation.Play("idle");
    }

    void OnAttackAnimEnd()
    {
        animation.Play("idle");
    }
}
