/*
 * Sets the alpha of every UIWidget found under this object at Awake, lerping from `from` to `to`
 * by the tween factor.
 */
using UnityEngine;

public class TweenAlphaChildren : UITweener {
    private UIWidget[] _widgets;
    private float alpha = 0f;
    public float from = 1f;
    public float to = 1f;    

	// Use this for initialization
	void Awake () {
        _widgets = this.GetComponentsInChildren<UIWidget>();
	}

    protected override void OnUpdate(float factor, bool isFinished) {
        // Example: from 1, to 0 and factor 0.25 give an alpha of 0.75.
        alpha = Mathf.Lerp(from, to, factor);
        foreach (UIWidget widget in _widgets) {
            widget.alpha = alpha;
        }
    }
}
