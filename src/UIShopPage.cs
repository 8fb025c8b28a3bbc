/*
 * Forwards a click on the page to the first child collider the touch ray hits within 10 units.
 */
using UnityEngine;

public class UIShopPage : MonoBehaviour
{
    void OnClick()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);

        BoxCollider[] bcs = GetComponentsInChildren<BoxCollider>();
        // Starting at 1 skips the first collider returned, which is the page's own collider when
        // it has one.
        for (int i = 1;  i < bcs.Length; ++i)
        {
            RaycastHit hit;
            if (bcs[i].Raycast(ray, out hit, 10.0f))
            {
                bcs[i].SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            }
        }
    }
}
