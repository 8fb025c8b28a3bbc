/*
 * Pooled projectile that drives along the x axis through a CharacterController, forward or back
 * according to direction. It returns itself to the Projectile pool after 10 seconds of life, or on
 * touching an Enemy-layer collider, where it also spawns a hit particle. OnSpawned resets the life
 * timer so a reused instance gets its full 10 seconds.
 */
using UnityEngine;

public class MiniCar : MonoBehaviour
{
    [HideInInspector]
    public Transform cachedTransform;
    [HideInInspector]
    public CharacterController controller;
    [HideInInspector]
    public CollisionFlags collisionFlag;
    [HideInInspector]
    public MoveDirection direction;
    [HideInInspector]
    public Vector3 moveDirection;
    public float speed;
    float lifeTime;

    void Awake()
    {
        cachedTransform = this.transform;
        controller = this.GetComponent<CharacterController>();
    }

    // Use this for initialization
    void Start()
    {

    }

    void OnSpawned()
    {
        lifeTime = 0;
        Debug.Log(" life init!!!");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (direction == MoveDirection.back)
            moveDirection = -1 * Vector3.right * speed;
        else
            moveDirection = Vector3.right * speed;

        // Because moveDirection is rebuilt from scratch every step, this gravity term does not
        // accumulate between steps.
        moveDirection += Physics.gravity * Time.deltaTime;
        collisionFlag = controller.Move(moveDirection * Time.deltaTime);

        lifeTime += Time.deltaTime;
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the 10 seconds are counted in
        // physics time.
        if (lifeTime >= 10)
        {
            PoolManager.Pools["Projectile"].Despawn(cachedTransform);
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.layer == LayerMask.NameToLayer("Enemy"))
        {
            GameObject particlePrefab = Resources.Load("Particle/PS_MiniCar") as GameObject;
            Debug.Log("prefab=" + particlePrefab);
            PoolManager.Pools["Particle"].Spawn(particlePrefab.transform, cachedTransform.position, cachedTransform.rotation);
            PoolManager.Pools["Projectile"].Despawn(cachedTransform);
        }
    }
}
