/*
 * Base for the sentry guns. Awake applies the starting rotation, sets HP from the equipped level's
 * data, links the child SentryGunUI and collects every mesh and skinned renderer along with a
 * default material. OnDamaged lowers HP, updates the slider, swaps all renderers to a hit material
 * and restores the default after about 0.08 seconds. When HP reaches zero it spawns an effect and
 * destroys the object at the end of the frame. Subclasses call base.Awake first because their
 * Update relies on the hp and ui set here.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CharacterController))]
public class SentrygunElement : MonoBehaviour {

    public int index;
    public sentrygun.property.HP hp = new sentrygun.property.HP();
    public float defaultRotationY;

    [HideInInspector]
    public SentryGunUI ui;

    MeshRenderer[] mr;
    SkinnedMeshRenderer[] smr;

    protected Material defaultMaterial;

    public virtual void Awake()
    {
        this.transform.Rotate(Vector3.up, defaultRotationY);
        SentrygunData sentrygunData = GameData.GetSentrygunData(this.index);
        int level = ZombieServer.instance.EquippedSentrygunLevel();
        // Level n reads HP at n-1 (levels 0 and 1 both read the first entry), as subclasses read coolTime.
        hp.initail = sentrygunData.hp[level > 0 ? level - 1 : 0];
        // A SentryGunUI must exist on a child, since the next line and every subclass's Update use
        // it.
        ui = GetComponentInChildren<SentryGunUI>();
        ui.Hp.sliderValue = hp.ratio;

        mr = this.gameObject.GetComponentsInChildren<MeshRenderer>(true);
        smr = this.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        if (mr.Length > 0)
        {
            defaultMaterial = mr[0].material;
        }
        else if (smr.Length > 0)
        {
            defaultMaterial = smr[0].material;
        }
        else
        {
            defaultMaterial = Resources.Load("Material/M_color", typeof(Material)) as Material;
        }
    }

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    public virtual void ChangeMaterial(ref Material mat)
    {
        for (int i = 0; i < mr.Length; i++)
        {
            mr[i].material = mat;
        }

        for (int i = 0; i < smr.Length; i++)
        {
            smr[i].material = mat;
        }
    }

    IEnumerator DestroySentryGun()
    {
        yield return new WaitForEndOfFrame();
        Destroy(this.gameObject);
    }

    IEnumerator processHitFlash()
    {
        float t = 0;
        while (t < 0.08f)
        {
            t += Time.deltaTime;
            yield return 0;
        }

        // Restores whatever defaultMaterial holds at that moment, which a subclass may have
        // replaced after base.Awake.
        this.ChangeMaterial(ref defaultMaterial);
    }

    public virtual void OnDamaged(HitDecision hitDecision)
    {
        hp.Damaged(ref hitDecision);
        ui.Hp.sliderValue = hp.ratio;

        Material hitMat = Resources.Load("Material/M_color_hit", typeof(Material)) as Material;
        ChangeMaterial(ref hitMat);
        // Hits landing within 0.08 seconds each start their own flash coroutine, and the earliest
        // to finish restores the default.
        this.StartCoroutine("processHitFlash");
        
        if (hp.isDead)
        {
            GameObject prefab = Resources.Load("Particle/PS_BossMissile") as GameObject;
            PoolManager.Pools["Particle"].Spawn(prefab.transform, this.transform.position, Quaternion.identity);
            // Destruction waits for the end of the frame, so the rest of this frame's logic still
            // sees the object.
            this.StartCoroutine("DestroySentryGun");
        }
    }
}
