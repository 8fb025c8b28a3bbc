/*
 * Keeps a cart trailing the player along x and carries the sentry gun on its seat. SpawnEnd places
 * the cart one unit behind the player and parents the gun to the seat, and RelayEnd re-fetches the
 * player. LateUpdate then follows the player every frame once one has been found.
 */
using UnityEngine;

public class SentrygunCart : MonoBehaviour {

    GameObject player;
    float distance = 3f;
    float velocity;
    float interpolate;
    public Transform seat;

	void OnEnable () 
    {
        Messenger.AddListener("SpawnEnd", SpawnEnd);
        Messenger.AddListener("RelayEnd", RelayEnd);
    }

    void OnDisable()
    {
        Messenger.RemoveListener("SpawnEnd", SpawnEnd);
        Messenger.RemoveListener("RelayEnd", RelayEnd);
    }
	
	void Start () 
    {
	
	}

    void Update()
    {

    }

    void UpdatePosition()
    {
        Vector3 dir = Vector3.zero;

        // Only the x gap is used, so following ignores height and depth.
        dir.x = player.transform.position.x - transform.position.x;

        // Beyond 3 units the cart snaps to exactly 3 units from the player and stores the speed
        // that jump implied; a 0.1 unit jump in 0.02 s gives 5.
        if (dir.magnitude > distance)
        {
            dir.Normalize();

            Vector3 pos = player.transform.position - dir * distance;

            float speed = Mathf.Abs(pos.x - transform.position.x) / Time.deltaTime;

            pos.z = 0.65f;

            transform.position = pos;

            velocity = speed;
            interpolate = 0f;
        }
        else
        {
            dir.Normalize();

            // Within 3 units it eases off, with speed falling linearly from the stored velocity to
            // zero over one second.
            interpolate += Time.deltaTime;

            float speed = Mathf.Lerp(velocity, 0f, interpolate);

            Vector3 pos = transform.position;

            pos += dir * speed * Time.deltaTime;

            transform.position = pos;
        }
    }

    void LateUpdate()
    {
        if(player != null)
            UpdatePosition();
    }

    void SpawnEnd()
    {
        player = GameObject.FindGameObjectWithTag("Player");

        Vector3 pos = transform.position;
        pos.x = player.transform.position.x - 1f;
        pos.z = 0.65f;

        transform.position = pos;
        transform.forward = Vector3.right;

        GameObject sentryGun = GameObject.FindGameObjectWithTag("SentryGun");
        sentryGun.transform.position = seat.transform.position;
        sentryGun.transform.parent = seat.transform;
    }

    void RelayEnd()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

}
