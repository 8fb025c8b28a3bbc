using UnityEngine;

public class BraveJoe : Player 
{
	// Use this for initialization
	public override void Start() 
	{
		// Behaves exactly like the Player base start.
		base.Start();
	}
}
