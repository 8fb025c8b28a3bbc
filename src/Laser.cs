using UnityEngine;

public class Laser : HitCollision
{
	public AudioSource audioLaser;
	public AudioSource audioLaserLoop;
	
	
	private bool isActived = false;
	private float laserDelay = 0f;
	private float hitDelay = 0f;
	
	private ParticleSystem ps;
	
	void Start()
	{
		ps = GetComponentInChildren<ParticleSystem>();
	}
	
	public override void Update()
	{
		base.Update();
		if(isActived)
		{
			laserDelay += Time.deltaTime;
			
			// isActived means the laser is switched on. isEnable turns true only after this delay,
			// so targets are not hit during the warm-up.
			if(laserDelay >= 1.65f)
			{
				isEnable = true;
			}
		}
		if(isEnable)
			hitDelay += Time.deltaTime;
		
		// While the laser is on, the loop sound starts once the one-shot laser sound has ended.
		if(isActived && !audioLaser.isPlaying && !audioLaserLoop.isPlaying)
			audioLaserLoop.Play();
	}
	
	public void off()
	{
		isEnable = false;
		isActived = false;
		ps.Stop();
		
		audioLaserLoop.Stop();
	}
	
	public void on(ref HitDecision hit)
	{
		hitDecision = hit;
		isActived = true;
		laserDelay = 0f;
		// Starting at 0.5 lets the first damage land as soon as the check is enabled.
		hitDelay = 0.5f;
		
		GetComponent<iTweenEvent>().Play();
	}
	
	public override bool inRange(ref GameObject target)
	{
		// Only the x distance counts, so a target above or below at the same x is still in range.
		float distance = Mathf.Abs(transform.position.x - target.transform.position.x);
		CharacterController controller = target.GetComponent<CharacterController>();
		return distance < radius + controller.radius;
	}
	
	public override void damageTo (GameObject target)
	{
		if(hitDelay >= 0.5f)
		{
			Character character = target.GetComponent<Character>();
			if(character != null)
			{
				character.PlayHitDamage(transform, hitDecision);
			}
			else
			{
				target.SendMessage("OnDamaged", hitDecision, SendMessageOptions.DontRequireReceiver);
			}
			// After one target is damaged, the others in the same frame are skipped until another
			// 0.5 s has passed.
			hitDelay = 0f;
		}
	}
}
