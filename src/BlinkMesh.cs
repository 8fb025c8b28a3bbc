using UnityEngine;

public class BlinkMesh : MonoBehaviour
{

	public float time = 0.5F;
	
	private MeshRenderer[] _mrs;
	private SkinnedMeshRenderer _smr;

	private float _blinkTime;
	private float _elapsedTime;

	void Awake ()
	{
		// Inactive children are included, so meshes turned on later also blink.
		_mrs = GetComponentsInChildren<MeshRenderer>(true);
		_smr = GetComponentInChildren<SkinnedMeshRenderer>();
	}

	// Resets the elapsed time to zero when enabled.
	void OnEnable ()
	{
		_blinkTime = 0.0F;
		_elapsedTime = 0.0F;
	}
	
	// The meshes are regained when this script disables.
	void OnDisable ()
	{
		foreach (MeshRenderer mr in _mrs)
		{
			// Disabling forces every mesh back on, so the blink never leaves the object hidden.
			mr.enabled = true;
		}
		_smr.enabled = true;
	}

	// 1. All meshes are disappeared and reappeared every 0.08 seconds.
	// 2. The script disables when the elapsed time is bigger than the set time.
	void Update ()
	{	
		_blinkTime += Time.deltaTime;
		
		// The toggle runs about every 0.08 seconds, whatever the frame rate.
		if(_blinkTime > 0.08f)
		{
			foreach(MeshRenderer mr in _mrs)
			{
				mr.enabled = !mr.enabled;
			}
			_smr.enabled = !_smr.enabled;
			_blinkTime = 0.0F;
		}
		
		_elapsedTime += Time.deltaTime;
		
		if(_elapsedTime > time)
		{
			this.enabled = false;
		}
	}
}
