/*
 * Each cool time, gives the player a power boost by sending EnablePowerful once the player stands
 * within range along x. The timer keeps counting past the cool time until the player is in range,
 * then resets. Player death pauses the timer, and revival re-finds the player. Material swaps
 * touch only the renderers listed in mrs, and the inspector-assigned defaultMat replaces the
 * default material the base class captured, which the base hit flash then restores.
 */
using UnityEngine;

public class PowerStatue : SentrygunElement {
    public ParticleSystem ps;

    float coolTime;
    
    float elapsedTime;
    bool isDeadPlayer;

    float effectRadius;
    GameObject player;

    public Material defaultMat;
    public MeshRenderer[] mrs;

    public override void Awake()
    {
        base.Awake();
        SentrygunData sentrygunData = GameData.GetSentrygunData(this.index);
        int level = ZombieServer.instance.EquippedSentrygunLevel();
        if (level > 0)
        {
            this.coolTime = sentrygunData.coolTime[level - 1];
        }
        else
        {
            this.coolTime = sentrygunData.coolTime[0];
        }

        HitDecision hitDecision = GameData.GetHitDecision(this.index);
        this.effectRadius = hitDecision.range;
        // This must follow base.Awake, which sets defaultMaterial from the first renderer found,
        // so that this assignment wins.
        this.defaultMaterial = defaultMat;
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
        this.player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (isDeadPlayer || hp.isDead)
        {
            return;
        }

        elapsedTime += Time.deltaTime;
        if (elapsedTime >= coolTime)
        {
            // Re-finds the player if the cached reference has gone null, for example because that
            // object was destroyed.
            if (this.player == null)
            {
                player = GameObject.FindGameObjectWithTag("Player");
            }

            if (this.player != null)
            {
                float distance = Mathf.Abs(player.transform.position.x - this.transform.position.x);
                if (distance <= effectRadius)
                {
                    ps.Play(true);
                    player.SendMessage("EnablePowerful", SendMessageOptions.DontRequireReceiver);
                    elapsedTime = 0;
                }
            }
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(elapsedTime / coolTime);
    }

    void RevivePlayer()
    {
        isDeadPlayer = false;
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void PlayerDead()
    {
        isDeadPlayer = true;
    }

    public override void ChangeMaterial(ref Material mat)
    {
        // This override skips the base class's collected renderers and swaps only the ones in mrs.
        for (int i = 0; i < mrs.Length; i++)
        {
            mrs[i].material = mat;
        }
    }
}
