using System;
using System.Text;
using LitJson;
using UnityEngine;

/// <summary>
/// Native bridge: each call runs a method of that name on the current Android activity. Results
/// come back by name to the private On* methods on this GameObject, so renaming them breaks the
/// callbacks.
/// </summary>
public class Fenreto : MonoBehaviour {

    public static Boolean iosPushRegistration = false;

    private static Fenreto _instance = null;
	public static Fenreto instance
	{
		get
		{
			// Reuses an instance already in the scene. Otherwise it creates one that survives
			// scene loads, so callbacks always have a target.
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Fenreto)) as Fenreto;

				if(_instance == null)
				{
					GameObject container = new GameObject("[Singleton] Fenreto");
					DontDestroyOnLoad(container);
					_instance = container.AddComponent<Fenreto>();
				}
			}

			return _instance;
		}
	}

    public Fenreto()
    {
    }

    private void Awake()
    {
        // The first instance wins and later copies destroy themselves, so only one object receives
        // callbacks.
        if (_instance == null || _instance == this)
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
	
	// Update is called once per frame
	void Update () {
	}

    public void ShowBanner()
    {
        Call("showBanner");
    }

    public void HideBanner()
    {
        Call("hideBanner");
    }

    // 알림 사용 유무 요청
    public void GetAlarmPush()
    {
        Call("getAlarmPush");
    }

    public void ChangeAlarmPush(bool alarmOn)
    {
        Call("changeAlarmPush", alarmOn);
    }

    // 미지급 상품이 있는지 확인 (According to Game Page)
    public void GetRemainTransactions()
    {
        Call("getRemainTransactions");
    }

    // 게임 페이지를 이용하여 결재를 시작
    public void Purchase(long transactionId, string itemId)
    {
        Call("purchase", transactionId, itemId);
    }

    // 게임 페이지를 이용하여 사용자에게 지급완료 처리
    public void ConsumeItems(string transactionIds)
    {
        // The ids are passed through as one string, so the caller decides their format.
        Call("consumeItems", transactionIds);
    }

    /// <summary>
    /// The Java class and activity handles are released after every call, and the activity is
    /// looked up again each time.
    /// </summary>
    private void Call(string functionName, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call(functionName, args);
            }
        }
    }

    /// <summary>
    /// Callback [Your Object Name].OnInitialize("Result String")
    /// 
    /// arg="{\"Response\":\"0\",\"Message\":\"SUCCESS\"}"
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// </summary>
    private void OnInitialize(string arg)
    {
        Debug.Log("OnInitialize() arg=" + arg);
    }

    /// <summary>
    /// Callback [Your Object Name].OnGetRemainTransactions("Result String")
    /// 
    /// arg="{\"Response\":\"0\",\"Message\":\"SUCCESS\", \"IsPurchase\":\"1\",\"Purchases\":[{\"ItemId\":\"...\", \"OrderId\":\"...\", \"PurchaseToken\":\"...\", \"PurchaseDate\":\"...\"}]}"
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// -200 : 아이템 id에 맞는 상품 설정이 없음
    /// -301 : Order 서버에 purchase Token 전송 실패
    /// -302 : 해당 purchase token으로 verity 실패
    /// </summary>
    private void OnGetRemainTransactions(string arg)
    {
        Debug.Log("OnGetRemainTransactions() arg=" + arg);

        // The SDK delivers nested JSON as an escaped string. For example {"A":"{\"B\":\"1\"}"}
        // becomes {"A":{"B":"1"}} after these three replacements, so Purchases parses as an array
        // instead of a string.
        arg = arg.Replace("\\\"", "\"");
        arg = arg.Replace("\"{", "{");
        arg = arg.Replace("}\"", "}");

        JsonData response = JsonMapper.ToObject(arg);
        // Each field must be present and be a JSON string, such as "0" rather than 0, or the cast
        // fails before the result code is checked.
        String resultCode = (String)response["Response"];
		String message = (String)response["Message"];
        String isPurchase = (String)response["IsPurchase"];
		// Any value other than "1" is treated as 0.
		int _isPurchase = isPurchase == "1" ? 1 : 0;

        // Any nonzero code cancels the pending purchase on the game server before returning.
        if (resultCode != "0") {
            Debug.Log("OnGetRemainTransactions() Error =" + resultCode + " , " + message);
			ZombieServer.instance.RequestPurchaseCancel();
            return;
        }

        JsonData purchases = response["Purchases"];
        // An empty list means nothing is left to deliver, so the server is not contacted.
        if (purchases.Count > 0) {
           // The Purchases array is re-serialized and handed to the game server as UTF-8 bytes for
           // verification.
           String json = purchases.ToJson();
           ZombieServer.instance.RequestPurchaseVerify(_isPurchase, Encoding.UTF8.GetBytes(json));
        }
    }

    /// <summary>
    /// Callback [Your Object Name].OnPurchase("Result String")
    /// 
    /// arg="{\"Response\":\"0\",\"Message\":\"SUCCESS\", \"IsPurchase\":\"1\",\"Purchases\":[{\"ItemId\":\"...\", \"OrderId\":\"...\", \"PurchaseToken\":\"...\", \"PurchaseDate\":\"...\"}]}"
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// -200 : 아이템 id에 맞는 상품 설정이 없음
    /// -301 : Order 서버에 purchase Token 전송 실패
    /// -302 : 해당 purchase token으로 verity 실패
    /// </summary>
    private void OnPurchase(string arg)   
    {
        Debug.Log("OnPurchase() arg=" + arg);

        arg = arg.Replace("\\\"", "\"");
        arg = arg.Replace("\"{", "{");
        arg = arg.Replace("}\"", "}");

        JsonData response = JsonMapper.ToObject(arg);
        String resultCode = (String)response["Response"];
        String message = (String)response["Message"];
        String isPurchase = (String)response["IsPurchase"];
		int _isPurchase = isPurchase == "1" ? 1 : 0;
		
        if (resultCode != "0") {
            Debug.Log("OnPurchase() Error =" + resultCode + " , " + message);
			ZombieServer.instance.RequestPurchaseCancel();
            return;
        }

        // There is no count check here, so an empty Purchases array is still sent for
        // verification.
        JsonData purchases = response["Purchases"];
        String json = purchases.ToJson();
        ZombieServer.instance.RequestPurchaseVerify(_isPurchase, Encoding.UTF8.GetBytes(json));
    }

    /// <summary>
    /// Callback [Your Object Name].OnConsumeItems("Result String")
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// -200 : 아이템 id에 맞는 상품 설정이 없음
    /// </summary>
    private void OnConsumeItems(string arg)
    {
        Debug.Log("OnConsumeItems() arg=" + arg);

        arg = arg.Replace("\\\"", "\"");
        arg = arg.Replace("\"{", "{");
        arg = arg.Replace("}\"", "}");

        JsonData response = JsonMapper.ToObject(arg);
        String resultCode = (String)response["Response"];
        String message = (String)response["Message"];

        // A failed consume only logs, and no cancel is sent to the server.
        if (resultCode != "0") {
            Debug.Log("OnPurchase() Error =" + resultCode + " , " + message);
            return;
        }

		// This key is lowercase, unlike the capitalised keys read above.
		JsonData transactionIds = response ["transactionIds"];
		String json = transactionIds.ToJson ();
		ZombieServer.instance.RequestPurchaseConsumeItems(Encoding.UTF8.GetBytes(json));
    }

    /// <summary>
    /// Callback [Your Object Name].OnChangeAlarmPush("Result String")
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// </summary>
    private void OnChangeAlarmPush(string arg)
    {
        Debug.Log("OnChangeAlarmPush() arg=" + arg);
    }

    /// <summary>
    /// Callback [Your Object Name].OnGetAlarmPush("Result String")
    /// 
    /// 결과 코드(.Response)
    /// 0 : 성공
    /// -1 : 로그인 되어있지않음
    /// -10 : Data Missing
    /// -20 : 서비스 이슈
    /// -101 : ClientID Wrong
    /// -105 : Initialize 미호출
    /// </summary>
    private void OnGetAlarmPush(string arg)
    {
        Debug.Log("OnGetAlarmPush() arg=" + arg);
    }
}
