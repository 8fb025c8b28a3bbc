/*
 * A LovlySue variant that adds no behaviour of its own.
 */
using UnityEngine;

public class InspectedSue : LovlySue 
{
	
}
