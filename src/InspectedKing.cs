/*
 * A GiantKing that turns collected parts into a timed levitation attack. Once the configured count
 * is reached, CollectParts switches to levitation and starts processLevitation, which raises the
 * speed cap, drains the slider over ZPackTime and damages enemies it passes. When time runs out it
 * restores the speed and plays the end animation, whose handler resets the count and returns to
 * walking; parts collected meanwhile add time instead.
 */
using UnityEngine;
using System.Collections;

public class InspectedKing : GiantKing 
{
	public AudioSource soundLevitation;
	public GameObject LevitationEffect;
	public Transform transUiForLevitation;
	CharacterUI ui;
	
	Vector3 vecUiForWalk;
	
	int maxCollection = 1;
	int collectedCount = 0;
	float zpackTime = 0;
	float currentTime = 0;
	
	HitDecision hitLevitation = new HitDecision();
	
	// Use this for initialization
	public override void Start() 
	{
		base.Start();
		
		ui = GetComponentInChildren<CharacterUI>();
		vecUiForWalk = ui.itemCollection.transform.localPosition;
		
		maxCollection = GameData.inspectedKingItem.MaxCollection;
		maxCollection = (maxCollection == 0) ? 1 : maxCollection;
		
		zpackTime = GameData.inspectedKingItem.ZPackTime;
		ui.itemCollection.gameObject.SetActive(false);
		
		hitLevitation.hitType = HitDecision.HitType.Shotgun;
		// The configured damage is cast to int, and this single hit object is reused for every
		// enemy struck.
		hitLevitation.damage = (int)GameData.inspectedKingItem.ZPackDamage;
		hitLevitation.hitSound = "Audio/HitGun";
	}
	
	public override void Update()
	{
		base.Update();
		
		if (state == move.levitation)
		{
			Vector3 pos = ui.itemCollection.transform.position;
			// While levitating the slider sits 0.35 above the levitation anchor; CollectParts puts
			// it back at the walking position.
			pos.y = transUiForLevitation.position.y + 0.35f;
			ui.itemCollection.transform.position = pos;
		}
	}
	
	IEnumerator processLevitation()
	{
		// The old cap is saved so the ZPackSpeed boost can be removed when the timer ends.
		float prevSpeed = maxSpeed;
		maxSpeed += GameData.inspectedKingItem.ZPackSpeed;
		
		currentTime = zpackTime;
		float ratio;
		
		float hitDelay = 0.0f;
		float radius_enemy;
		
		while(true)
		{
			currentTime -= Time.deltaTime;
			if (currentTime <= 0.0f)
				break;
				
			ratio = currentTime / zpackTime;
			ui.itemCollection.sliderValue = ratio;
			
			
			if (direction != MoveDirection.none)
			{
				hitDelay += Time.deltaTime;
				
				GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
				for (int i = 0; i < enemies.Length; i++)
				{
					float targetPos = enemies[i].transform.position.x;
					
					float dir = targetPos - transform.position.x;
					// Only enemies ahead count: the direction's integer value times the x offset
					// must be positive.
					if ((int)direction * dir > 0.0f)
					{
						radius_enemy = 0;
						
						Character enemy = enemies[i].GetComponent<Character>();
						if (enemy != null) radius_enemy = enemy.radius;
						else 
						{
							CharacterController cc = enemies[i].GetComponent<CharacterController>();
							radius_enemy = cc.radius;
						}
						
						// Damage lands whenever centres are closer than the two radii combined, so
						// it repeats on every frame of contact while moving.
						if (Mathf.Abs(dir) < (radius + radius_enemy) && enemy != null && !enemy.isDead)
							enemy.PlayHitDamage(cachedTransform, hitLevitation);
					}
					
				}
				
			
				hitDelay = 0.0f;
				
			}
			yield return null;
		}
		
		maxSpeed = prevSpeed;
		animation.Play("levitation_end");
	}
	
	void CollectParts()
	{
		if(collectedCount >= GameData.inspectedKingItem.MaxCollection)
		{
			// Each extra part adds one share of the full time, capped at full; e.g. 10 seconds
			// with 5 parts adds 2 seconds.
			currentTime += zpackTime / GameData.inspectedKingItem.MaxCollection;
			currentTime = (currentTime > zpackTime) ? zpackTime : currentTime;
			
			return;
		}
		
		collectedCount++;
		collectedCount = (collectedCount > maxCollection) ? maxCollection : collectedCount;
		
		float ratio = (float)collectedCount / (float)maxCollection;
		ui.itemCollection.sliderValue = ratio;
		ui.itemCollection.gameObject.SetActive(collectedCount > 0);
		ui.itemCollection.transform.localPosition = vecUiForWalk;
		
		if (collectedCount >= GameData.inspectedKingItem.MaxCollection)
		{
			// Though zeroed here, processLevitation sets the timer to the full time before its
			// first yield.
			currentTime = 0.0f;
			
			state = Character.move.levitation;
			
			soundLevitation.Play();
			animation.Play("levitation_start");
			
			LevitationEffect.SetActive (true);
			
			StartCoroutine("processLevitation");
			
		}
	}
	
	void OnEndAnimLevitationStart()
	{
		animation.Play("levitation_attack");
	}
	
	void OnEndAnimLevitationEnd()
	{
		animation.Stop();
		
		collectedCount = 0;
		
		state = move.walk;
		
		LevitationEffect.SetActive (false);
		ui.itemCollection.gameObject.SetActive(false);
		soundLevitation.Stop();
	}
}
