/*
 * Plays one Animation clip copied under `new_name` and eases its playback speed toward
 * `targetSpeed` by `acceleration` per second each frame. It also forwards three animation events
 * to replaceable callbacks.
 */
using UnityEngine;


public class ZBossAnimControl : MonoBehaviour 
{
	public float time
	{
		set
		{
			this.animation[new_name].time = value;
		}
		get
		{
			return this.animation[new_name].time;
		}	

	}
	public delegate void animEventCallBack();
	
	/// <summary>
	/// Index 0 serves OnAnimEnd, 1 serves OnHeadAttakAngle and 2 serves OnHeadFire. Awake fills
	/// them with empty delegates, so an event fired before a caller assigns one does nothing.
	/// </summary>
	[HideInInspector] public animEventCallBack[] event_cb = new animEventCallBack[3];
	
	public string anim_name;
	public string new_name;
	
	[HideInInspector] public float speed=1f;
	[HideInInspector] public float targetSpeed=1f;
	
	[HideInInspector] public float acceleration=1f;

	void Awake()
	{
		for(int i=0;i<this.event_cb.Length;i++){
			this.event_cb[i] = delegate()
			{
				
			};
		}

		
	}

	// Use this for initialization
	void Start () 
	{
		// The `new_name` clip exists only after this copy, so `time`, Play and Stop depend on
		// Start having run.
		this.animation.AddClip(this.animation[anim_name].clip, this.new_name);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// For example, with speed 1, target 2 and acceleration 1, the target is reached after
		// about 1 second and then held exactly.
		if(targetSpeed>speed){
			speed+=acceleration*Time.deltaTime;
			if(speed>=targetSpeed){
				speed=targetSpeed;
			}
		}
		
		if(targetSpeed<speed){
			speed-=acceleration*Time.deltaTime;
			if(speed<=targetSpeed){
				speed=targetSpeed;
			}
		}
		
		
		this.animation[new_name].speed = speed;
	}
	

	
	public void ChangeSpeed(float _targetSpeed, float _acceleration=1f, bool _immediately=false){
		
		targetSpeed=_targetSpeed;
		acceleration=_acceleration;
		// With `_immediately` set, the new speed is applied at once instead of being eased toward.
		if(_immediately){
			speed=targetSpeed;
		}		
		
	}
	
	public void Play()
	{
		this.animation.Play(new_name);
	}
	
	public void Stop()
	{
		this.animation.Stop(new_name);
	}


	void OnAnimEnd()
	{
		this.event_cb[0]();
	}
	
	void OnHeadAttakAngle()
	{
		this.event_cb[1]();
	}
	
	
	void OnHeadFire()
	{
		this.event_cb[2]();
	}

}
