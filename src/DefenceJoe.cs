/*
 * Heals this sentry gun by a fixed amount every cool time, using the equipped level's cool time
 * and the hit decision's damage value as the heal amount. Its player-death and revive handlers do
 * nothing, so the timer keeps running after player death and only its own death stops it.
 */
using UnityEngine;

public class DefenceJoe : SentrygunElement
{
    public ParticleSystem ps;

    float coolTime;
    float elapsedTime;
    float healAmount;

    public override void Awake()
    {
        base.Awake();
        SentrygunData sentrygunData = GameData.GetSentrygunData(this.index);
        int level = ZombieServer.instance.EquippedSentrygunLevel();
        if (level > 0)
        {
            coolTime = sentrygunData.coolTime[level - 1];
        }
        else
        {
            coolTime = sentrygunData.coolTime[0];
        }

        HitDecision hitDecision = GameData.GetHitDecision(this.index);
        healAmount = hitDecision.damage;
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

    }

    // Update is called once per frame
    void Update()
    {
        if (hp.isDead)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        // Healing fires whenever it is due, with no range check, and HP.Healed caps the result at
        // the maximum.
        if (elapsedTime >= coolTime)
        {
            ps.Play(true);
            hp.Healed(healAmount);
            // The slider is refreshed here because Healed itself does not touch the UI.
            ui.Hp.sliderValue = hp.ratio;
            elapsedTime = 0;
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(elapsedTime / coolTime);
    }

    void RevivePlayer()
    {

    }

    void PlayerDead()
    {

    }
}
