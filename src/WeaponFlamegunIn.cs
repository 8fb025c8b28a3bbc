using UnityEngine;

public class WeaponFlamegunIn : WeaponFlamegun {
	/// <summary>
	/// Timing runs through a plain WeaponAlviriaIn helper that this component's Update advances
	/// each frame.
	/// </summary>
	WeaponAlviriaIn weapon = new WeaponAlviriaIn();

	public override void Awake() {
		base.Awake();
	}

	/// <summary>
	/// Times count from the start of the attack: fire at 0.01 s, change at 0.13 s, ready again at
	/// 0.16 s.
	/// </summary>
	void Start() {
		weapon.owner = owner;
		weapon.fireTime = 0.01f;
		weapon.changeTime = 0.13f;
		weapon.endTime = 0.16f;
	}
	
	public override void PlayAttack() {
		base.animation.Play(attacks[attackIndex]);
		if (weapon.state == WeaponAlviriaIn.Action.idle) {
			weapon.state = WeaponAlviriaIn.Action.fire;
		}
	}

	void Update() {		
		weapon.Update();
	}
}
