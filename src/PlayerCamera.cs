/*
 * A follow camera that tracks the Player-tagged object at a fixed offset and rotation, keeping it
 * within a horizontal window around viewCenter. Start waits for the player, then places the camera
 * and sets the target width; LateUpdate eases the window toward that width, clamps x, eases any
 * leftover offset to zero and adds a fading random shake. ResetViewSize, AdjustView and RelayEnd
 * messages change the window, and PlayShake sets shake strength.
 */
using UnityEngine;
using System.Collections;

public class PlayerCamera : MonoBehaviour 
{
	public Vector3 offset;
	public Vector3 rotation;
	
	public float viewWidth;
	[HideInInspector]
	public  float viewCenter;
	
	private float _shakeIntensity = 0.0f;
	private float _shakeDecay = 5.0f;
	
	Transform _myTransform;
	Transform _target;
	
	void OnEnable()
	{
		Messenger.AddListener("RelayEnd", RelayEnd);
		Messenger<float>.AddListener("ResetViewSize", ResetViewSize);
		Messenger<float, float>.AddListener("AdjustView", AdjustView);
		_shakeIntensity = 0.0f;
	}

	void OnDisable()
	{
		Messenger.RemoveListener("RelayEnd", RelayEnd);
		Messenger<float>.RemoveListener("ResetViewSize", ResetViewSize);
		Messenger<float, float>.RemoveListener("AdjustView", AdjustView);
	}
	
	/// <summary>
	/// Waits until a Player-tagged object exists, because the player can appear after this script
	/// starts.
	/// </summary>
	IEnumerator Start()
	{
		GameObject player;
		while ((player = GameObject.FindGameObjectWithTag("Player")) == null)
			yield return null;
		_target = player.transform;
		_myTransform = transform;
		_myTransform.position = _target.position + offset;

		Quaternion q = Quaternion.identity;
		q.eulerAngles = rotation;
		_myTransform.localRotation = q;

		ResetViewSize(viewWidth);
	}

	void RelayEnd()
	{
		_target = GameObject.FindGameObjectWithTag ("Player").transform;
		_target.GetComponent<Player>().AdjustView (viewCenter, nextViewWidth);
	}
	
	void LateUpdate () 
	{
		// Nothing to follow until Start has found the player.
		if (_target == null)
			return;
		Vector3 targetPos = _target.position + offset;
		
	
		// Lerping by deltaTime closes a fraction of the gap each frame, so the width approaches
		// its target gradually.
		viewWidth = Mathf.Lerp (viewWidth, nextViewWidth, Time.deltaTime);
		
		targetPos.x = Mathf.Clamp(targetPos.x, viewCenter - viewWidth, viewCenter + viewWidth);
		
		subOffset = Mathf.Lerp (subOffset, 0, Time.deltaTime);
		targetPos.x += subOffset;
		
		
		if (_shakeIntensity > 0.0f)
		{
			targetPos += Random.insideUnitSphere * _shakeIntensity;
			// Shake strength falls by 5 per second; e.g. a shake of 1.0 fades out in about 0.2
			// seconds.
			_shakeIntensity -= _shakeDecay * Time.deltaTime;
		}
		
		_myTransform.position = targetPos;
	}
	
	void ResetViewSize(float value)
	{
		nextViewWidth = value;
	}
	
	float nextViewWidth;
	float subOffset = 0.0f;
	
	void AdjustView(float center, float size)
	{
		if (_target == null || size < 0.0f)
			return;
		
		// The current gap between camera and player is kept and eased away in LateUpdate, so the
		// camera does not jump when the window changes.
		subOffset = _myTransform.position.x - _target.position.x;
		
		viewCenter = center;
		viewWidth = Mathf.Abs(center - _target.position.x);
		nextViewWidth = size;
	}
	
	void PlayShake(float shakeIntensity)
	{
		_shakeIntensity = shakeIntensity;
	}
	
	void PlayMoveLeft()
	{
		iTweenEvent.GetEvent(gameObject, "MoveLeft").Play();
	}
	
	void PlayMoveRight()
	{
		iTweenEvent.GetEvent(gameObject, "MoveRight").Play();
	}
	
	void PlayMoveCenter()
	{
		iTweenEvent.GetEvent(gameObject, "MoveCenter").Play();
	}
}
