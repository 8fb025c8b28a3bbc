/*
 * Switches a ranking tab. Hide greys the button, hides the arrow and moves the frame 3000 units
 * down; Show undoes these and resets the list's scroll.
 */
using UnityEngine;

public class UISurvivalRankButton : MonoBehaviour {
	public UISprite bt;
	public UISprite arrow;
	public UISurvivalRankFrame frame;
	
	void Start() {
	}
	
	void Update() {
	}

	public void Hide() {
		bt.color = Color.grey;
		arrow.gameObject.SetActive(false);
		frame.gameObject.transform.localPosition = new Vector3(0, -3000f, 0);
	}
	
	public void Show() {
		bt.color = Color.white;
		arrow.gameObject.SetActive(true);
		frame.gameObject.transform.localPosition = new Vector3(0, 0, 0);
		frame.ResetPosition();
	}
}
