/*
 * Static flag for an open pause popup, plus popup kinds.
 */
using UnityEngine;

public class PausePopup {
	public static bool openedPausePopup = false;

	public enum type { pause, revival, relay, max }
}
