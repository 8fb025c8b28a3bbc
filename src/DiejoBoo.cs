using UnityEngine;

public class DiejoBoo : Player 
{
	// Use this for initialization
	public override void Start() 
	{
		// Behaves exactly like the Player base start.
		base.Start();
	}
}
