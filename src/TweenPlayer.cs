/*
 * Calls Play(true) on every UITweener under each target when the UI event chosen in trigger
 * reaches this object while the component is enabled.
 */
using UnityEngine;


public class TweenPlayer : MonoBehaviour {

	public enum Trigger {
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}
	
	public GameObject[] targets;
	
	public Trigger trigger = Trigger.OnClick;

	bool mStarted = false;
	bool mHighlighted = false;

	void Start () {
		mStarted = true;
	}

	void OnEnable () {
		// mStarted skips this check before Start. An object that was hovered when disabled
		// re-evaluates hover on enable, so an OnMouseOut trigger fires if the pointer has since
		// left.
		if (mStarted && mHighlighted)
			OnHover(UICamera.IsHighlighted(gameObject));
	}

	void OnHover (bool isOver) {
			
		if (enabled) {
			if (isOver && trigger == Trigger.OnMouseOver ||
				!isOver && trigger == Trigger.OnMouseOut){
				
				Play();
			}
			mHighlighted = isOver;
		}
	}
	
	void OnPress (bool isPressed) {
		if (enabled) {
			if (isPressed && trigger == Trigger.OnPress ||
				!isPressed && trigger == Trigger.OnRelease)
				
				Play();
		}
	}
	
	void OnClick () {
		if (enabled && trigger == Trigger.OnClick) {
			Play();
		}
	}
	
	void OnDoubleClick () { 
		if (enabled && trigger == Trigger.OnDoubleClick)
			Play();
	}
	
	void Play () {
		foreach (GameObject go in targets) {
			
			UITweener[] tweens = go.GetComponentsInChildren<UITweener>();
			foreach (UITweener tween in tweens) {
				tween.Play(true);
			}
		}
	}
}
