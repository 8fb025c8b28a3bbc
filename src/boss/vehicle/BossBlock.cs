/*
 * Holds the inspector-serialized parts of a vehicle boss: an upper section with tank, head and
 * fire animation controls, and a lower section with front and back ones. body drives these parts
 * through ChangeSpeed with fixed presets. Moving gives the lower parts plus or minus 3 with force
 * 20, and idling gives 0 with force 40. The upper parts use bounce 1 and rotation 1 when idle or
 * moving, and 0.2 and 0.5 when reloading or raising the laser. InitMesh must run before
 * ChangeMaterial, which uses the tank, front and back renderers it caches.
 */
using UnityEngine;
using System;

namespace boss.vehicle
{
	[Serializable]
	public class upper
	{
		public ZBossAnimControl tank;
		[HideInInspector] public ZBossAnimControl head;
		[HideInInspector] public ZBossAnimControl fire;

		[HideInInspector] public MeshRenderer mrTank;
		[HideInInspector] public MeshRenderer mrHead;	
		[HideInInspector] public MeshRenderer mrFire;
	}
	
	[Serializable]
	public class lower
	{
		public ZBossAnimControl front;
		public ZBossAnimControl back;

		[HideInInspector] public MeshRenderer mrFront;	
		[HideInInspector] public MeshRenderer mrBack;
	}

	[Serializable]
	public class body
	{
		public upper _upper;
		public lower _lower;
		
		[HideInInspector] public Material defaultMaterial;
		
		private float moveForce = 20f;
		
		private float moveMaxSpeed  = 3.0f;
		private float bounceMaxSpeed = 1.0f;
		private float bounceMinSpeed = 0.2f;
		private float rotMaxSpeed = 1.0f;
		private float rotMinSpeed = 0.5f;

		private body()
		{
		}

        public void InitMesh()
        {
            _upper.mrTank = _upper.tank.GetComponent<MeshRenderer>();
            _lower.mrFront = _lower.front.GetComponent<MeshRenderer>();
            _lower.mrBack = _lower.back.GetComponent<MeshRenderer>();

            // The tank's material at init is kept, so passing defaultMaterial to ChangeMaterial
            // later restores the starting look.
            defaultMaterial = _upper.mrTank.material;
        }
        public void ChangeMaterial(ref Material mat)
        {
            _upper.mrTank.material = mat;

            // InitMesh does not fill mrHead or mrFire, so they are skipped while still null.
            if (_upper.mrHead != null)
                _upper.mrHead.material = mat;

            if (_upper.mrFire != null)
                _upper.mrFire.material = mat;

            _lower.mrFront.material = mat;
            _lower.mrBack.material = mat;
        }

		public void PlayLowerIdle() 
		{	
			_lower.front.ChangeSpeed(0.0f, moveForce * 2.0f, false);
			_lower.back.ChangeSpeed(0.0f, moveForce * 2.0f, false);
		}
		public void PlayUpperIdle()
		{

			_upper.tank.ChangeSpeed(bounceMaxSpeed, 1f, false);		
			_upper.head.ChangeSpeed(rotMaxSpeed, 1f, false);
		}

		public void PlayMoveFront() 
		{
			PlayUpperIdle();
			
			_lower.front.ChangeSpeed(moveMaxSpeed, moveForce, false);
			_lower.back.ChangeSpeed(moveMaxSpeed, moveForce, false);
		}

		public void PlayMoveBack() 
		{
			PlayUpperIdle();
			
			_lower.front.ChangeSpeed(-moveMaxSpeed, moveForce, false);
			_lower.back.ChangeSpeed(-moveMaxSpeed, moveForce, false);
		}
		
		public void PlayReloadGun()
		{
			_upper.tank.ChangeSpeed(bounceMinSpeed, 1f, false);		
			_upper.head.ChangeSpeed(rotMinSpeed, 1f, false);
		}
		
		public void PlayFireGun()
		{
			_upper.fire.Play();
			_upper.fire.ChangeSpeed(1f, 1f, true);
		}
		
		public void PlayRiseLaserMachine() 
		{
			_upper.tank.ChangeSpeed(bounceMinSpeed, 1f, false);		
			_upper.head.ChangeSpeed(rotMinSpeed, 1f, false);	
		}

		public void Update()
		{
		}
	}
}
