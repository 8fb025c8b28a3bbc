using UnityEngine;

public class UIButtonBroadcastMessage : MonoBehaviour {
    public string message;
    private float _lastTime = 0;
    // 많은 버튼들이 기능을 가지게 되었고, 빠른 속도로 버튼을 누르는 경우 버튼 기능을 사용할 수 없게 되어서 
    // 추가
    void OnClick() {
        float t = Time.realtimeSinceStartup;
        // Clicks closer than half a second to the last accepted one are ignored. Real time is
        // used, so a time scale of zero does not stop the gap from passing.
        if (Mathf.Abs(t - _lastTime) > 0.5f) {
            _lastTime = t;
            Messenger.Broadcast(message, MessengerMode.DONT_REQUIRE_LISTENER);
        }
    }
}
