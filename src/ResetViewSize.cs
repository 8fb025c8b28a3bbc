/*
 * Broadcasts viewSize in a ResetViewSize message once, when this component starts.
 */
using UnityEngine;

public class ResetViewSize : MonoBehaviour
{
    public float viewSize;

    private void Start()
    {
        Messenger<float>.Broadcast("ResetViewSize", viewSize, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
