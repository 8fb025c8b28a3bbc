/*
 * A player variant that equips the Na shield in place of the generic shield.
 */
using UnityEngine;

public class BalleriNa : Player 
{
	public override void EquipWeapon(WeaponType type)
	{
		switch (type)
		{
		case WeaponType.WeaponShield: 
			type = WeaponType.WeaponShieldNa;
			break;
		}
		
		base.EquipWeapon(type);
	}
}
