// Stand-in for iTween and the iTween Visual Editor's iTweenEvent: position/rotation tweens over scaled time with an oncomplete message.
using System.Collections;
using UnityEngine;

// One running tween, a component on the moved object. Keys are case-insensitive. When it ends it removes
// itself and sends oncomplete (with oncompleteparams if given) to oncompletetarget, by default the moved object.
public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInOutQuad, easeOutExpo }
	enum Kind { MoveTo, MoveAdd, RotateTo, RotateAdd }

	Kind mKind;
	Hashtable mArgs;
	float mTime, mDelay, mElapsed, mLast;
	bool mBegun, mDone, mLocal;
	EaseType mEase;
	Vector3 mFrom, mTo;
	Quaternion mRotFrom, mRotTo;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// position (Vector3 or Transform) or x/y/z; islocal.
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.MoveTo, args); }
	// amount or x/y/z, along the object's own axes unless space is Space.World.
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, Kind.MoveAdd, args); }
	// rotation (Euler Vector3 or Transform); islocal.
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.RotateTo, args); }
	// amount or x/y/z in degrees about the object's own axes.
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, Kind.RotateAdd, args); }

	// Cancels every tween on target; no oncomplete is sent.
	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.mDone = true;
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		Hashtable a = new Hashtable();
		foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
		iTween t = target.AddComponent<iTween>();
		t.mKind = kind;
		t.mArgs = a;
		t.mTime = t.Number("time", 1f);
		t.mDelay = t.Number("delay", 0f);
		t.mEase = a.Contains("easetype") ? (EaseType)a["easetype"] : EaseType.easeOutExpo;
		t.mLocal = a.Contains("islocal") && (bool)a["islocal"];
	}

	float Number(string key, float def)
	{
		return mArgs.Contains(key) ? System.Convert.ToSingle(mArgs[key]) : def;
	}

	Vector3 Axes(Vector3 v)
	{
		return new Vector3(Number("x", v.x), Number("y", v.y), Number("z", v.z));
	}

	void Begin()
	{
		object v = mArgs.Contains("position") ? mArgs["position"] : mArgs.Contains("rotation") ? mArgs["rotation"] : mArgs["amount"];
		Transform t = v as Transform;
		if (mKind == Kind.MoveTo)
		{
			mFrom = mLocal ? transform.localPosition : transform.position;
			mTo = (t != null) ? t.position : (v is Vector3) ? (Vector3)v : Axes(mFrom);
		}
		else if (mKind == Kind.RotateTo)
		{
			mRotFrom = mLocal ? transform.localRotation : transform.rotation;
			mRotTo = (t != null) ? t.rotation : Quaternion.Euler((v is Vector3) ? (Vector3)v : Axes(mRotFrom.eulerAngles));
		}
		else
		{
			mTo = (v is Vector3) ? (Vector3)v : Axes(Vector3.zero);
		}
	}

	void Update()
	{
		if (mDone) return;
		float dt = Time.deltaTime;
		if (!mBegun)
		{
			mDelay -= dt;
			if (mDelay > 0f) return;
			mBegun = true;
			Begin();
		}
		else
		{
			mElapsed += dt;
		}
		float p = (mTime > 0f) ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(Ease(p));
		if (p >= 1f) Complete();
	}

	float Ease(float p)
	{
		if (mEase == EaseType.linear) return p;
		if (mEase == EaseType.easeInOutQuad) return (p < 0.5f) ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
		return (p >= 1f) ? 1f : 1f - Mathf.Pow(2f, -10f * p);
	}

	void Apply(float e)
	{
		if (mKind == Kind.MoveTo)
		{
			Vector3 pos = mFrom + (mTo - mFrom) * e;
			if (mLocal) transform.localPosition = pos;
			else transform.position = pos;
		}
		else if (mKind == Kind.RotateTo)
		{
			Quaternion q = Quaternion.Slerp(mRotFrom, mRotTo, e);
			if (mLocal) transform.localRotation = q;
			else transform.rotation = q;
		}
		else
		{
			Vector3 d = mTo * (e - mLast);
			mLast = e;
			if (mKind == Kind.RotateAdd)
			{
				transform.Rotate(Vector3.right, d.x);
				transform.Rotate(Vector3.up, d.y);
				transform.Rotate(Vector3.forward, d.z);
			}
			else if (mArgs.Contains("space") && (Space)mArgs["space"] == Space.World)
			{
				transform.position = transform.position + d;
			}
			else
			{
				transform.position = transform.position + transform.rotation * d;
			}
		}
	}

	void Complete()
	{
		mDone = true;
		Destroy(this);
		string method = mArgs["oncomplete"] as string;
		if (string.IsNullOrEmpty(method)) return;
		object o = mArgs["oncompletetarget"];
		GameObject target = (o != null) ? o as GameObject : gameObject;
		if (target == null) return;
		if (mArgs.Contains("oncompleteparams")) target.SendMessage(method, mArgs["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		else target.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}
}

// A named tween set up on an object (in a scene) and started by Play(); vector is the
// position, the Euler rotation or the amount, as type says.
public class iTweenEvent : MonoBehaviour
{
	public enum TweenType { MoveTo, MoveAdd, RotateTo, RotateAdd }

	public string tweenName = "";
	public TweenType type;
	public Vector3 vector;
	public float time = 1f;
	public float delay;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	public bool isLocal;
	public string onComplete = "";
	public GameObject onCompleteTarget;

	// The iTweenEvent on obj called name, or null.
	public static iTweenEvent GetEvent(GameObject obj, string name)
	{
		foreach (iTweenEvent e in obj.GetComponents<iTweenEvent>())
		{
			if (e.tweenName == name) return e;
		}
		return null;
	}

	public void Play()
	{
		string key = (type == TweenType.MoveTo) ? "position" : (type == TweenType.RotateTo) ? "rotation" : "amount";
		Hashtable h = iTween.Hash(key, vector, "time", time, "delay", delay, "easetype", easeType, "islocal", isLocal);
		if (!string.IsNullOrEmpty(onComplete))
		{
			h["oncomplete"] = onComplete;
			h["oncompletetarget"] = (onCompleteTarget != null) ? onCompleteTarget : gameObject;
		}
		if (type == TweenType.MoveTo) iTween.MoveTo(gameObject, h);
		else if (type == TweenType.MoveAdd) iTween.MoveAdd(gameObject, h);
		else if (type == TweenType.RotateTo) iTween.RotateTo(gameObject, h);
		else iTween.RotateAdd(gameObject, h);
	}
}
