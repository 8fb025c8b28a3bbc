// Stand-in for NGUI 2.x controls and input (UIButton, UIButtonSound, UIButtonMessage, UICheckbox, UISlider, UIEventListener, UICamera, UIDraggablePanel, NGUITools).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;

	// A disabled button also disables its collider, so it takes no touches.
	public bool isEnabled
	{
		get
		{
			Collider c = collider;
			return mEnabled && (c == null || c.enabled);
		}
		set
		{
			mEnabled = value;
			Collider c = collider;
			if (c != null) c.enabled = value;
		}
	}
}

public class UIButtonSound : MonoBehaviour
{
	public float volume = 1f;
}

// On a click, sends functionName (with this GameObject) to target, or to this object when target is unset.
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject go = (target != null) ? target : gameObject;
		go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UICheckbox : MonoBehaviour
{
	public GameObject eventReceiver;
	public string functionName = "OnActivate";
	[SerializeField] bool mChecked;

	// A change is sent to eventReceiver as functionName(bool).
	public bool isChecked
	{
		get { return mChecked; }
		set
		{
			if (mChecked == value) return;
			mChecked = value;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
			{
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float sliderValue { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public VoidDelegate onClick;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener l = go.GetComponent<UIEventListener>();
		if (l == null) l = go.AddComponent<UIEventListener>();
		return l;
	}
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	// The first UI camera enabled; the touch the host feeds in (never null).
	public static Camera currentCamera;
	public static MouseOrTouch currentTouch = new MouseOrTouch();
	public bool useMouse = true;
	public bool useTouch = true;

	void OnEnable()
	{
		if (currentCamera == null) currentCamera = GetComponent<Camera>();
	}

	// Nothing hovers without a pointer.
	public static bool IsHighlighted(GameObject go)
	{
		return false;
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public delegate void OnDragFinished();
	public OnDragFinished onDragFinished;
	UIPanel mPanel;

	public UIPanel panel
	{
		get
		{
			if (mPanel == null) mPanel = GetComponent<UIPanel>();
			if (mPanel == null) mPanel = gameObject.AddComponent<UIPanel>();
			return mPanel;
		}
	}

	public Bounds bounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

	public void ResetPosition()
	{
	}
}

public static class NGUITools
{
	// The first active camera whose cullingMask holds the layer.
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (Object o in Object.FindObjectsOfType(typeof(Camera)))
		{
			Camera c = (Camera)o;
			if ((c.cullingMask & (1 << layer)) != 0) return c;
		}
		return null;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = (go != null) ? go.transform : null; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}

	// Both ends included.
	public static int RandomRange(int min, int max)
	{
		return (min >= max) ? min : Random.Range(min, max + 1);
	}
}
