/*
 * Selection highlight that jumps to the transform named by each SelectItem broadcast and replays
 * its scale tween if it has one.
 */
using UnityEngine;

public class UISelectBox : MonoBehaviour
{
	TweenScale _ts;
	
    void Awake()
    {
		_ts = GetComponent<TweenScale>();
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
        // The TweenScale is optional here.
        if (_ts != null)
        {
            _ts.Reset();
            _ts.Play(true);
        }
	}
}
