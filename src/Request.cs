/*
 * Queues network calls and sends them one at a time through SynchronizedRemoteAPI, resending any
 * that wait too long. Requestor keeps a FIFO whose head is the request in flight. The GetAsync,
 * PostAsync and JsonPostAsync methods enqueue a pooled RequestInfo, OnResponed drops the head and
 * starts the next, and Update, which must be called every frame, times the head against its
 * retryTime. On timeout Update resends it silently or shows a UINotice whose buttons resend or
 * drop it. The _connecting object is shown while a request of any type other than None is pending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public enum RetryType {
	None,
	/// <summary>
	/// HideInfinity shares value 0 with None, so both take the silent endless-resend path in
	/// Update.
	/// </summary>
	HideInfinity = None,
	ShowManual,
	ShowInfinity,
	ShowOnce,
	ExternalInfinity,
}

public abstract class RequestInfo {
	/// <summary>
	/// Seconds since the last send before Update counts a timeout.
	/// </summary>
	public float retryTime = 2.0f;
	public RetryType retryType = RetryType.ShowManual;
	public bool isSequence = false;

	public abstract void Request(SynchronizedRemoteAPI remoteAPI);
	public abstract void Remove();
	public abstract string Param();
}

public class GetAsyncInfo : RequestInfo {
	/// <summary>
	/// Instances come from a per-type pool of 6; the Post types use pools of 2.
	/// </summary>
	private static CirclePool<GetAsyncInfo> _itemPool = new CirclePool<GetAsyncInfo>(6);
	public static GetAsyncInfo GetItem() {
		return _itemPool.GetItem();
	}
	
	public string parameters;
	
	public override void Request(SynchronizedRemoteAPI remoteAPI) {
		remoteAPI.GetAsync(parameters, isSequence);
		Debug.Log("GetAsyncInfo=" + parameters + "  sequence=" + SynchronizedRemoteAPI.sequence);
	}
	
	public override void Remove() {
		// Called by Requestor.RequestNext once this request leaves the queue.
		_itemPool.RemoveItem();
	}

	public override string Param() {
		return parameters;
	}
}

public class PostAsyncInfo : RequestInfo {
	private static CirclePool<PostAsyncInfo> _itemPool = new CirclePool<PostAsyncInfo>(2);
	public static PostAsyncInfo GetItem() {
		return _itemPool.GetItem();
	}

	public string parameters;

	public override void Request(SynchronizedRemoteAPI remoteAPI) {
		remoteAPI.PostAsync(parameters, isSequence);
		Debug.Log("PostAsync=" + parameters + "  sequence=" + SynchronizedRemoteAPI.sequence);
	}
	
	public override void Remove() {
		_itemPool.RemoveItem();
	}

	public override string Param() {
		return parameters;
	}
}

public class JsonPostAsyncInfo : RequestInfo {
	private static CirclePool<JsonPostAsyncInfo> _itemPool = new CirclePool<JsonPostAsyncInfo>(2);
	public static JsonPostAsyncInfo GetItem() {
		return _itemPool.GetItem();
	}

	public string url = null;
	public byte[] datas = null;

	public override void Request(SynchronizedRemoteAPI remoteAPI) {
		remoteAPI.JsonPostAsync(url, datas, isSequence);
		Debug.Log("JsonPostAsync=" + url + "  sequence=" + SynchronizedRemoteAPI.sequence);
	}
	
	public override void Remove() {
		_itemPool.RemoveItem();
	}

	public override string Param() {
		return url;
	}
}

public class Requestor {
	public const int RETRY_COUNT  = 1;
	private SynchronizedRemoteAPI _remoteAPI = null;
	private GameObject _connecting = null;
	/// <summary>
	/// The head of this queue is always _current while a request is pending.
	/// </summary>
	private Queue<RequestInfo> _requestQueue = new Queue<RequestInfo>();

	private RequestInfo _current = null;
	/// <summary>
	/// Set by Update on timeout; RequestNext clears it, so a retry or drop from an open dialog does
	/// nothing if the response already arrived.
	/// </summary>
	private RequestInfo _retry = null;
	private float _currentRequestTime = 0.0f;
	private int _currentRetryCount = 0;

	private bool _isShowNotice = false;

	public Requestor(SynchronizedRemoteAPI remoteAPI, GameObject connecting) {
		_remoteAPI = remoteAPI;
		_connecting = connecting;
	}

	public void GetAsync(string parameters, bool isSequence, float retryTime, RetryType retryType) {
		GetAsyncInfo info = GetAsyncInfo.GetItem();
		info.parameters = parameters;
		info.isSequence = isSequence;
		info.retryTime = retryTime;
		info.retryType = retryType;
		AddRequest(info);
	}

	public void PostAsync(string parameters, bool isSequence, float retryTime, RetryType retryType)
	{
		PostAsyncInfo info = PostAsyncInfo.GetItem();
		info.parameters = parameters;
		info.isSequence = isSequence;
		info.retryTime = retryTime;
		info.retryType = retryType;
		AddRequest(info);
	}

	public void JsonPostAsync(string url, byte[] datas, bool isSequence, float retryTime, RetryType retryType) {
		JsonPostAsyncInfo info = JsonPostAsyncInfo.GetItem();
		info.url = url;
		info.datas = datas;
		info.isSequence = isSequence;
		info.retryTime = retryTime;
		info.retryType = retryType;
		AddRequest(info);
	}

	private void AddRequest(RequestInfo info) {
		// A request with a visible retry policy upgrades every queued request, the one in flight
		// included, to ShowInfinity. If a silent (None) request is in flight, its timer restarts
		// and the indicator is shown.
		if(info.retryType != RetryType.None) {
			if(_current != null && _current.retryType == RetryType.None) {
				_currentRequestTime = Time.realtimeSinceStartup;
				_currentRetryCount = 0;
				_connecting.SetActive(true);
			}

			foreach(RequestInfo r in _requestQueue)
				r.retryType = RetryType.ShowInfinity;
		}

		_requestQueue.Enqueue(info);
		// Only an empty queue starts the request at once; otherwise it waits until RequestNext
		// reaches it.
		if(_requestQueue.Count == 1) {
			Request(info);
		}
	}

	private void Request(RequestInfo info) {
		if(info.retryType != RetryType.None)
			_connecting.SetActive(true);
		else
			_connecting.SetActive(false);
			
		_currentRequestTime = Time.realtimeSinceStartup;
		_currentRetryCount = 0;

		_current = info;
		_current.Request(_remoteAPI);
	}

	public void RequestNext() {
		RetryType type = _current.retryType;
		// Dequeue throws on an empty queue; OnResponed checks the count before calling this.
		_requestQueue.Dequeue();
		_current.Remove();
		_current = null;
		_retry = null;

		if(_requestQueue.Count > 0) {
			_current = _requestQueue.Peek();
			Request(_current);
		}
		else if(type != RetryType.ExternalInfinity) {
			_connecting.SetActive(false);
		}
	}

	public void OnResponed() {
		Debug.Log("OnResponed()");
		if(_requestQueue.Count > 0) {
			RequestNext();
		}
	}

	private void RequestRetry() {
		Debug.Log("RequestRetry() _current" + _current + " _retry=" +_retry);
		if(_current != null && _current == _retry) {
			if(_current.retryType != RetryType.None)
				_connecting.SetActive(true);

			_currentRequestTime = Time.realtimeSinceStartup;
			_current.Request(_remoteAPI);
		}

		// Lets Update resume timing. _currentRetryCount is not reset here, so the next timeout
		// after a dialog retry gets one silent resend first.
		_isShowNotice = false;
	}

	/// <summary>
	/// Drops the current request and moves on to the next one, unless its response came while
	/// the dialog was open.
	/// </summary>
	public void Remove() {
		Debug.Log("Remove()");
		if(_current != null && _current == _retry)
			RequestNext();
		// Clearing this also lets Update resume timing the next request.
		_isShowNotice = false;
	}

	public void Update() {
		if(_remoteAPI == null || _current == null || _isShowNotice)
			return;

		float time = Time.realtimeSinceStartup - _currentRequestTime;
		// With retryTime 2 and a visible type: sent at 0, resent silently at 2 (count 1 reaches
		// RETRY_COUNT), notice at 4. None requests are resent every 2 seconds with no limit.
		if(time >= _current.retryTime) {
			_retry = _current;

			if(_current.retryType == RetryType.None) {
				RequestRetry();
			}
			else if(_currentRetryCount < RETRY_COUNT) {
				++_currentRetryCount;
				RequestRetry();
			}
			else {
				_currentRetryCount = 0;

				// Blocks Update until a dialog button calls RequestRetry or Remove.
				_isShowNotice = true;
				if(_current.retryType != RetryType.ExternalInfinity) {
					Debug.Log("HideConnecting() 1");
					_connecting.SetActive(false);
				}

				// For the two infinite types, OK only resends. ShowManual lets the player resend
				// or drop, and ShowOnce drops on OK.
				if(_current.retryType == RetryType.ShowInfinity || _current.retryType == RetryType.ExternalInfinity) {
					Debug.Log("NOTICE INFINITY = " + _current.Param());
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ConnectingInfinity"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = new UINotice.voidDelegate(RequestRetry);
				}
				else if(_current.retryType == RetryType.ShowManual) {
					Debug.Log("NOTICE MANUAL = " + _current.Param());	
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ConnectingManual"), UINotice.Mode.YesNo);
					UINotice.instance.onClickYes = new UINotice.voidDelegate(RequestRetry);
					UINotice.instance.onClickNo = new UINotice.voidDelegate(Remove);
				}
				else if(_current.retryType == RetryType.ShowOnce) {
					Debug.Log("NOTICE REMOVE = " + _current.Param());
					UINotice.instance.Show(Localization.instance.Get("Announcement"), Localization.instance.Get("ConnectingOnce"), UINotice.Mode.OK);
					UINotice.instance.onClickOK = new UINotice.voidDelegate(Remove);
				}
			}
		}
	}

	/// <summary>
	/// Hides the indicator without touching the queue or timers.
	/// </summary>
	public void HideConnecting() {
		Debug.Log("HideConnecting() 2");
		_connecting.SetActive(false);
	}
}
