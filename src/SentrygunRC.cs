/*
 * A turret that does not aim. On each cooldown it spawns a pooled MiniCar beside itself and sends
 * it along x, alternating sides between launches. It shares the level-based cooldown lookup and
 * the pause on player death with the other turrets, but keeps its own timer and flag.
 */
using UnityEngine;

public class SentrygunRC : SentrygunElement {

    // Attributes

    [HideInInspector] public float actionTimer;		// 쿨타임 경과시간
    [HideInInspector] public float coolTime = 5f;

    MoveDirection _direction = MoveDirection.back;
    bool _isPlayerDead = false;


    public override void Awake()
    {
        base.Awake();

        SentrygunData data = GameData.GetSentrygunData(index);

        int level = ZombieServer.instance.EquippedSentrygunLevel();

        if (level > 0)
        {
            coolTime = data.coolTime[level - 1];
        }
        else
        {
            coolTime = data.coolTime[0];
        }

        // Random.Range with int bounds excludes the upper one, so this is an even pick of the
        // first launch side.
        if(Random.Range(0,2) == 0)
        {
            _direction = MoveDirection.back;
        }
        else
        {
            _direction = MoveDirection.forward;
        }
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

	void Update () 
    {
        // While paused, the timer and slider freeze too.
        if (_isPlayerDead || hp.isDead)
            return;

        actionTimer += Time.deltaTime;

        if (actionTimer >= coolTime)
        {
            GameObject car = Resources.Load("Projectile/MiniCar") as GameObject;
            // The enum's integer value scales the 1.5-unit x offset and sets the facing below, and
            // the car is placed just above ground at y 0.01.
            Transform temp = PoolManager.Pools["Projectile"].Spawn(car.transform, new Vector3(transform.position.x + (int)_direction * 1.5f, 0.01f, 0f), Quaternion.identity);

            if (temp != null)
            {
                MiniCar minicar = temp.GetComponent<MiniCar>();
                minicar.direction = _direction;
                minicar.cachedTransform.rotation = Quaternion.LookRotation(Vector3.right * (int)_direction);

                // Sides alternate only after a successful spawn, but the timer resets either way.
                if (_direction == MoveDirection.back)
                {
                    _direction = MoveDirection.forward;
                }
                else
                {
                    _direction = MoveDirection.back;
                }
            }


            actionTimer = 0f;
        }

        ui.CoolTime.sliderValue = Mathf.Clamp01(actionTimer / coolTime);
	}

    void RevivePlayer()
    {
        _isPlayerDead = false;
    }

    void PlayerDead()
    {
        _isPlayerDead = true;
    }

}
