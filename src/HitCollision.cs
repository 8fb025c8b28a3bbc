using UnityEngine;

public class HitCollision : MonoBehaviour
{
	public float radius;
	public string[] targetTags;
	
	[HideInInspector]
	public bool isEnable = false;
	
	[HideInInspector]
	public HitDecision hitDecision;
	
	void Start()
	{
	}
	
	public virtual void Update()
	{
		if(isEnable)
		{
			for(int i = 0; i < targetTags.Length; i++)
			{
				GameObject[] _targets = GameObject.FindGameObjectsWithTag(targetTags[i]);
				
				for(int j = 0; j < _targets.Length; j++)
				{
					if(inRange(ref _targets[j]))
					{
						damageTo(_targets[j]);
					}
				}
			}
		}
	}
	
	public virtual bool inRange(ref GameObject target)
	{
		float distance = Vector3.Distance(transform.position, target.transform.position);
		CharacterController controller = target.GetComponent<CharacterController>();
		// A target is in range when the center distance is under radius plus its controller
		// radius. For example, radius 1 and controller 0.5 reach up to 1.5 units.
		return distance < radius + controller.radius;
	}
	
	public virtual void damageTo(GameObject target)
	{
		return;
	}
}
