// Stand-in for unity-webview's WebViewObject: no browser; it logs what it is asked to show and keeps the page callback.
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> mCallback;

	public void Init(Action<string> cb)
	{
		mCallback = cb;
		Debug.Log("WebViewObject.Init");
	}

	public void LoadURL(string url)
	{
		Debug.Log("WebViewObject.LoadURL " + url);
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		Debug.Log("WebViewObject.SetMargins " + left + " " + top + " " + right + " " + bottom);
	}

	public void SetVisibility(bool v)
	{
		Debug.Log("WebViewObject.SetVisibility " + v);
	}

	public void EvaluateJS(string js)
	{
		Debug.Log("WebViewObject.EvaluateJS " + js);
	}

	// What the page sends back (the native side calls it by UnitySendMessage).
	public void CallFromJS(string message)
	{
		if (mCallback != null) mCallback(message);
	}
}
