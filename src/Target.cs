/*
 * Keeps an enemy's current target. Find chooses between the Player-tagged and SentryGun-tagged
 * objects by x distance from `owner`, and the properties read from that choice. Until Find picks
 * something, `isEmpty` is true and `distance` is `float.MaxValue`.
 */
using UnityEngine;

public class Target {
	GameObject		owner;
	GameObject		obj;
	Character		character;
	SentrygunElement sentrygun;	//sentrygun
	CharacterController	controller;		
	
	public Target(GameObject owner) {
		this.owner = owner;
	}
	
	public bool isEmpty {
		get {
			// True when nothing is picked or the pick is dead. An object with neither component
			// counts as alive.
			if(obj != null) {
				if(character != null) {
					return character.isDead;
				}
				if(this.sentrygun!=null){
					return this.sentrygun.hp.isDead;
				}
				return false;
			}
			
			return true;
		}
	}
	
	public float distance {
		get {
			float		distance = float.MaxValue;
			
			if(obj != null) {
				// Signed value: positive when the target is to the right of `owner`.
				distance = obj.transform.position.x - owner.transform.position.x;
			}
			
			return distance;
		}
	}
	
	public Weapon weapon {
		get {
			if(character != null) {
				return character.weapon;
			}
			return null;
		}
	}
	
	public float radius {
		get {
			if(controller != null) {
				return controller.radius;
			}
			// Falls back to 1.5 when the target has no CharacterController.
			return 1.5f;
		}
	}
	
	public void Find () {
		GameObject		player;
		GameObject		sentryGun;
		
		player = GameObject.FindGameObjectWithTag("Player");
		sentryGun = GameObject.FindGameObjectWithTag("SentryGun");

		character = null;
		this.sentrygun = null;
		float		pdist = float.MinValue;
		float		sdist = float.MaxValue;
		
		if(player != null) {
			character = player.GetComponent<Character>();
			pdist = Mathf.Abs(owner.transform.position.x - player.transform.position.x);
		}
		
		if(sentryGun!=null){
			this.sentrygun=sentryGun.GetComponent<SentrygunElement>();
			sdist=Mathf.Abs(owner.transform.position.x-sentryGun.transform.position.x);
		}


		// When both exist, an equally near or nearer sentry gun wins. A nearer player wins, except
		// that a sentry with index 300017 is still chosen with 35% chance.
		if(character!=null && sentrygun!=null ){
			if(sdist > pdist){
				if(this.sentrygun.index==300017 && Random.Range(0.0f, 1.0f) <= 0.35f){
					obj = sentryGun;
					character = null;
				}
				else{
					obj = player;	
				}
			}
			else{
				obj = sentryGun;	
				// Clearing `character` makes `weapon` return null and makes `isEmpty` read the
				// sentry's hp.
				character = null;
			}
		}
		else if(character != null) {
			obj = player;
		}
		else if(this.sentrygun!=null){
			obj = sentryGun;	
		}
		else{
			obj = null;	
		}
		
		if(obj != null) {
			controller = obj.GetComponent<CharacterController>();
		}
	}
}
