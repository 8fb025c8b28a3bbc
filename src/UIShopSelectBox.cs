/*
 * Shop selection highlight that follows each SelectItem broadcast to the named transform and
 * replays its scale tween.
 */
using UnityEngine;

public class UIShopSelectBox : MonoBehaviour
{
    TweenScale _tweenScale;

    void Awake()
    {
        _tweenScale = GetComponent<TweenScale>();
    }
    
	void OnEnable()
	{
        Messenger<Transform>.AddListener("SelectItem", SelectItem);
	}

	void OnDisable()
	{
        Messenger<Transform>.RemoveListener("SelectItem", SelectItem);
	}

	void SelectItem(Transform tm)
	{
        transform.position = tm.position;
        // A TweenScale on the same object is required here.
        _tweenScale.Reset();
        _tweenScale.Play(true);
	}
}
