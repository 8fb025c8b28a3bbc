/*
 * Bridges Unity to the Android activity. Each Request method calls a named Java method (setTokens,
 * login, logout, friends and so on) on the current activity. Results come back as one-string calls
 * to the matching OnComplete method, which logs them and forwards them to a public delegate. One
 * instance lives across scenes: the instance property finds or creates it, and Awake destroys any
 * extra copy.
 */
using UnityEngine;
 
public class Kakao : MonoBehaviour {
    private static Kakao _instance;
 
    public delegate void KakaoDelegate(string arg);
    public KakaoDelegate onCompleteSetTokens;
    public KakaoDelegate onCompleteLogin;
    public KakaoDelegate onCompleteLogout;
    public KakaoDelegate onCompleteUnregister;
    public KakaoDelegate onCompleteLocalUser;
    public KakaoDelegate onCompleteFriends;
    public KakaoDelegate onCompleteSendMessage;
    public KakaoDelegate onCompleteSendPaymentInfo;
 
    /// <summary>
    /// If no instance exists in the scene, creates a GameObject named "[Singleton] " plus the class
    /// name that survives scene loads.
    /// </summary>
    public static Kakao instance
    {
        get {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(Kakao)) as Kakao;
                
                if (_instance == null)
                {
                    GameObject singleton = new GameObject("[Singleton] " + typeof(Kakao).Name);
                    DontDestroyOnLoad(singleton);
                    _instance = singleton.AddComponent<Kakao>();
                }
            }
 
            return _instance;
        }
    }
 
    void Awake()
    {
        // The first instance to wake keeps the slot; any later copy destroys its own GameObject,
        // so only one receives results.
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

    public void SetTokens(string accessToken, string refreshToken)
    {
        Call("setTokens", accessToken, refreshToken);
    }
    
    public void RequestLogin()
    {
        Call ("login");
    }

    public void RequestLogout()
    {
        Call ("logout");
    }

    public void RequestUnregister()
    {
        Call ("unregister");
    }
 
    public void RequestLocalUser()
    {
        Call ("localUser");
    }
    
    public void RequestFriends()
    {
        Call ("friends");
    }

    public void RequestSendMessage(string id, string message)
    {
        Call ("sendMessage", id, message);
    }
    
    public void RequestSendPaymentInfo(float price, string currency)
    {
        Call ("sendPaymentInfo", price, currency);
    }
 
    /// <summary>
    /// Fetches UnityPlayer.currentActivity and invokes functionName on it with args. The Java side
    /// needs a method of that name whose parameter types match, e.g. sendPaymentInfo receives a
    /// float and a String. The using blocks release both Java references after each call.
    /// </summary>
    private void Call(string functionName, params object[] args)
    {
        using (var player = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var obj = player.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.Call(functionName, args);
            }
        }
    }
 
    /// <summary>
    /// Unity can call private methods like this by name through its message dispatch. If no handler
    /// is assigned when a result arrives, the result is only logged.
    /// </summary>
    void OnCompleteSetTokens(string arg) {
        Debug.Log("Kakao.OnCompleteSetTokens() arg="+arg);
        if (onCompleteSetTokens != null)
            onCompleteSetTokens(arg);
    }

    void OnCompleteLogin(string arg) {
        Debug.Log("Kakao.OnCompleteLogin() arg="+arg);
 
        if (onCompleteLogin != null)
            onCompleteLogin(arg);
    }
 
    void OnCompleteLogout(string arg) {
        Debug.Log("OnCompleteLogout() arg="+arg);
 
        if (onCompleteLogout != null)
            onCompleteLogout(arg);
    }

    void OnCompleteUnregister(string arg) {
        Debug.Log("Kakao.OnCompleteUnregister() arg="+arg);
 
        if (onCompleteUnregister != null)
            onCompleteUnregister(arg);
    }

    void OnCompleteLocalUser(string arg) {
        Debug.Log("Kakao.OnCompleteLocalUser() arg="+arg);
        
        if (onCompleteLocalUser != null)
            onCompleteLocalUser(arg);
    }
 
    void OnCompleteFriends(string arg) {
        Debug.Log("Kakao.OnCompleteFriends() arg="+arg);
 
        if (onCompleteFriends != null)
            onCompleteFriends(arg);
    }

    void OnCompleteSendMessage(string arg) {
        Debug.Log("Kakao.OnCompleteSendMessage() arg="+arg);
 
        if (onCompleteSendMessage != null)
            onCompleteSendMessage(arg);
    }

    void OnCompleteSendPaymentInfo(string arg) {
        Debug.Log("Kakao.OnCompleteSendPaymentInfo() arg="+arg);
 
        if (onCompleteSendPaymentInfo != null)
            onCompleteSendPaymentInfo(arg);
    }
}
