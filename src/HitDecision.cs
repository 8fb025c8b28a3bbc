/*
 * Holds one attack's settings and finds what it hits along the x axis only. Candidates are all
 * objects whose tag is in tagetLayers. They count as hit when their x, widened by their radius,
 * falls in a window of width range. count picks the result: -1 means all hits, 1 means the hit
 * nearest the attack origin, and any other positive n means the n nearest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HitDecision {
	
	public enum HitType {
		None, Bat, Gun, Shotgun, Flame, Laser, Bomb, EMP
	};
	
	public enum Direction{
		Front, Range
	};
	
	[HideInInspector] public int 		index;
	[HideInInspector] public Direction	direction;
	[HideInInspector] public float		range;
	[HideInInspector] public int		count;
	[HideInInspector] public float		offset;
	[HideInInspector] public int		damage;
	[HideInInspector] public int		upgradeDamage;
	[HideInInspector] public int		criticalChance;
	[HideInInspector] public int		bonusPoint;
	[HideInInspector] public float		bounce;
	[HideInInspector] public string		hitSound;
	[HideInInspector] public HitType	hitType;
	[HideInInspector] public bool		isPowerful;
	
	[HideInInspector] public List<string> tagetLayers = new List<string>();
	
	List<GameObject> _hitObjects = new List<GameObject>();
	
	/// <summary>
	/// Appends each comma-separated, trimmed name without clearing earlier ones; "Zombie, Boss"
	/// adds "Zombie" and "Boss".
	/// </summary>
	public string parsingTargetLayers {
		set {
			string[] list = value.Split(',');
			for (int i = 0; i < list.Length; i++) {
				string s = list[i];
				s = s.Trim();
				tagetLayers.Add(s);
			}
		}
	}
	
	// Return : Array of collision objects.
	public GameObject[] HitProcess(Transform owner) {
		// A count of 0 returns null instead of an array.
		if (count == 0) {
			Debug.LogWarning("HitCount is 0.");
			return null;
		}

		// The list is reused across calls; the caller gets a copy from ToArray.
		_hitObjects.Clear();
		
		Vector3 origin = owner.position + owner.forward * offset;
		float checkPosition = origin.x;
		float halfRange = range * 0.5f;
		
		// Front shifts the window half a range ahead of the facing side: owner x 10 facing +x,
		// offset 1, range 4 gives origin 11 and window centre 13, so a target at 14.5 with radius
		// 0.5 hits, since 1.5 < 2.5.
		if (direction == Direction.Front) {
			if (owner.forward.x < 0.0f) {
				checkPosition -= halfRange;
			}
			else {
				checkPosition += halfRange;
			}
		}
		
		List<GameObject> candidates = new List<GameObject>();
		for (int i = 0; i < tagetLayers.Count; i++) {
			// A tag listed twice adds its objects twice.
			GameObject[] gos = GameObject.FindGameObjectsWithTag(tagetLayers[i]);
			candidates.InsertRange(candidates.Count, gos);
		}
		

		if (count == -1) {
			foreach (GameObject go in candidates) {
				float positionX = go.transform.position.x;
				float radius = 0.0f;
				Character character = go.GetComponent<Character>();
				if (character != null) {
					radius = character.radius;
				}
				else {
					// Objects without a Character take their radius from a CharacterController.
					CharacterController cc = go.GetComponent<CharacterController>();
					radius = cc.radius;
				}
				if (Mathf.Abs(checkPosition - positionX) < halfRange + radius) {
					_hitObjects.Add(go);
				}
			}
		}
		else if (count == 1) {
			// Among in-range targets, keeps the one whose x is closest to the origin, not to the
			// window centre.
			GameObject hitObject = null;
			float distance = float.MaxValue;
			foreach (GameObject go in candidates) {
				float positionX = go.transform.position.x;
				float radius = 0.0f;
				Character character = go.GetComponent<Character>();
				if (character != null) {
					radius = character.radius;
				}
				else {
					CharacterController cc = go.GetComponent<CharacterController>();
					radius = cc.radius;
				}
				if (Mathf.Abs(checkPosition - positionX) < halfRange + radius) {
					float d = Mathf.Abs(origin.x - positionX);
					if (d < distance) {
						hitObject = go;
						distance = d;
					}
				}
			}
			if (hitObject != null) {
				_hitObjects.Add(hitObject);
			}
		}
		else {
			foreach (GameObject go in candidates) {
				float radius = 0.0f;
				Character character = go.GetComponent<Character>();
				if (character != null) {
					radius = character.radius;
				}
				else {
					CharacterController cc = go.GetComponent<CharacterController>();
					radius = cc.radius;
				}
				if (Mathf.Abs(checkPosition - go.transform.position.x) < halfRange + radius) {
					_hitObjects.Add(go);
				}
			}
			// Sorts hits by distance from origin.x, then keeps only the first count.
			_hitObjects.Sort(new SortByPosX(origin.x));
			if (_hitObjects.Count > count) {
				_hitObjects.RemoveRange(count, _hitObjects.Count - count);
			}
		}
		
		return _hitObjects.ToArray();
	}

	/// <summary>
	/// The base damage plus the upgrade, multiplied by 100 when powerful: 10 + 5 gives 15, or 1500.
	/// </summary>
	public int hitDamage {
		get {
			if (isPowerful)
				return (damage + upgradeDamage) * 100;
			else
				return (damage + upgradeDamage);
		}
	}
}


/// <summary>
/// Orders objects by rising absolute x distance from the pivot.
/// </summary>
class SortByPosX : IComparer<GameObject> {
	float _pivot;
	
	public SortByPosX(float x) {
		_pivot = x;
	}
	
	public int Compare(GameObject a, GameObject b) {
		float xa = Mathf.Abs(_pivot - a.transform.position.x);
		float xb = Mathf.Abs(_pivot - b.transform.position.x);
		if (xa > xb)	return 1;
		if (xa < xb)	return -1;
		return 0;
	}
}
