/*
 * Keeps a tweened label pinned over a world object: each frame it takes a point on the target's
 * BoxCollider, turns it into a viewport position with the camera drawing the target's layer, then
 * back into world space with the UI camera.
 */
using UnityEngine;

public class StageDebugText : MonoBehaviour
{
    [HideInInspector]
    public GameObject target;
    public UILabel label;
    public UITweener tweener;
    
    void Start()
    {
        tweener.Play(true);
    }
    
    void Update()
    {
        if (target)
        {
            Camera cam = NGUITools.FindCameraForLayer(target.layer);
            Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
            Vector3 fromPos = target.transform.position;
            
            // Shifts the point up by half the collider's height and left by half its width, using
            // the collider's size values.
            fromPos.y += target.GetComponent<BoxCollider>().size.y * 0.5f;
            fromPos.x -= target.GetComponent<BoxCollider>().size.x * 0.5f;
            
            Vector3 toPos = uiCamera.ViewportToWorldPoint(cam.WorldToViewportPoint(fromPos));
            
            // Zeroing z keeps the label on the UI plane whatever depth the conversion returned.
            toPos.z = 0.0f;
            
            transform.position = toPos;
        }
    }
}
