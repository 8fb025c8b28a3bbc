/*
 * A player variant that uses In weapon variants, recolours its meshes during the powerful state
 * and builds a shield from collected items. Material swaps skip the renderer named Shadow, and the
 * first renderer's original material is what DeactivePowerful restores.
 */
using UnityEngine;

public class AlviriaIn : Player 
{
	MeshRenderer[] mrs;

	CharacterUI ui;
	
	int maxCollection = 1;
	int collectedCount = 0;
	
	public override void Awake() 
	{
		base.Awake();
		
		mrs = GetComponentsInChildren<MeshRenderer>();
		if (mrs.Length > 0) _defaultMaterial = mrs[0].material;
	}
	
	// Use this for initialization
	public override void Start() 
	{
		base.Start();

		ui = GetComponentInChildren<CharacterUI>();
		ui.itemCollection.gameObject.SetActive(false);
		
		maxCollection = GameData.alviriaInItem.MaxCollection;
		// A configured maximum of zero is raised to 1, so the fill ratio in CollectShield never
		// divides by zero.
		maxCollection = (maxCollection == 0) ? 1 : maxCollection;
	}
	
	public override void EnablePowerful()
	{
		// A repeat call while already powerful only restarts the timer, so materials, speed and
		// the background message are not applied again.
		if (statePowerful.enabled)
		{
			statePowerful.ResetTime();
		}
		else
		{
			statePowerful.enabled = true;
			
			for (int i = 0; i < mrs.Length; i++)
			{
				if (mrs[i].name == "Shadow") continue;
				
				mrs[i].material = Resources.Load("Material/M_color_special", typeof(Material)) as Material;
			}
			
			// The speed cap becomes the default speed times the turbo2 factor until
			// DeactivePowerful restores it.
			maxSpeed = _defaultSpeed * _data.turbo2;
			
			Messenger.Broadcast("PlayChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
		}
	}
	
	public override void DeactivePowerful()
	{
		for (int i = 0; i < mrs.Length; i++)
		{
			if (mrs[i].name == "Shadow") continue;
			
			mrs[i].material = _defaultMaterial;
		}
		
		maxSpeed = _defaultSpeed;
		
		if (!isPlayStun)
			Messenger.Broadcast("StopChangeBackground", MessengerMode.DONT_REQUIRE_LISTENER);
	}
	
	public override void EquipWeapon(WeaponType type)
	{
		switch (type)
		{
		case WeaponType.WeaponBat: type = WeaponType.WeaponBatIn; break;
		case WeaponType.WeaponPistol: type = WeaponType.WeaponPistolIn; break;
		case WeaponType.WeaponDualPistol: type = WeaponType.WeaponDualPistolIn; break;
		case WeaponType.WeaponShield: type = WeaponType.WeaponShieldIn; break;
		case WeaponType.WeaponShotgun: type = WeaponType.WeaponShotgunIn; break;
		case WeaponType.WeaponRifle: type = WeaponType.WeaponRifleIn; break;
		case WeaponType.WeaponSnipergun: type = WeaponType.WeaponSnipergunIn; break;
		case WeaponType.WeaponFlamegun: type = WeaponType.WeaponFlamegunIn; break;
		case WeaponType.WeaponMinigun: type = WeaponType.WeaponMinigunIn; break;
		case WeaponType.WeaponLasergun: type = WeaponType.WeaponLasergunIn; break;
		}

		base.EquipWeapon (type);
	}
	
	public override void PlayAttack()
	{
		// Unlike the base version this ignores the queued combo flag and always starts a plain
		// attack, still refusing while dead or levitating.
		if (isDead || state == move.levitation) return;

		weapon.PlayAttack();
	}
	
	void CollectShield()
	{
		if(itemShield != null)
		{
			itemShield.SendMessage("Recovery", GameData.alviriaInItem.RecoveryShieldRatio, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			collectedCount++;
			// The count is capped at maxCollection; e.g. with a maximum of 4, the third item sets
			// the slider to 0.75.
			collectedCount = (collectedCount > maxCollection) ? maxCollection : collectedCount;
			
			float ratio = (float)collectedCount / (float)maxCollection;
			ui.itemCollection.sliderValue = ratio;
			ui.itemCollection.gameObject.SetActive(collectedCount > 0);
			
			if (collectedCount >= GameData.alviriaInItem.MaxCollection)
			{
				collectedCount = 0;
				ui.itemCollection.gameObject.SetActive (false);
				
				// The shield is parented at the player's origin so it follows the player; later
				// collections go to its Recovery handler instead.
				itemShield = Instantiate(Resources.Load("Particle/PS_Shield")) as GameObject;
				itemShield.transform.parent = cachedTransform;
				itemShield.transform.localPosition = Vector3.zero;
				
				Messenger<float>.Broadcast("UpdateShieldUI", 1.0f, MessengerMode.DONT_REQUIRE_LISTENER);
			}
		}
	}
}
