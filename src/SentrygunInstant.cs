/*
 * Adds immediate damage to every hit target after the base shot effects.
 */
using UnityEngine;

public class SentrygunInstant : Sentrygun 
{
    // 즉시 공격 센트리건

	public override void CreateHitDecision ()
	{
        base.CreateHitDecision();
        
        FireInstant();
	}
}
