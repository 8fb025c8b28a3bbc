/*
 * Chooses whether a messenger broadcast needs a registered listener; zero means it does not.
 */
using UnityEngine;


public enum MessengerMode
{
	DONT_REQUIRE_LISTENER = 0,
	REQUIRE_LISTENER,
}
