/*
 * Keeps target active only while the server's saleFlag bit mask shares a bit with `flag`, and
 * rechecks on enable and on each UpdateSaleFlag message.
 */
using UnityEngine;

public class DeactiveSaleFlag : MonoBehaviour {
    public SaleFlag flag;
    public GameObject target;

    void OnEnable() {
        Messenger.AddListener("UpdateSaleFlag", UpdateFlag);
        UpdateFlag();
    }

    void OnDisable() {
        Messenger.RemoveListener("UpdateSaleFlag", UpdateFlag);
    }

    void UpdateFlag() {
        // Example: saleFlag 6 and flag 2 give 6 & 2 = 2, so target is shown.
        if ((ZombieServer.instance.saleFlag & (int)flag) > 0) {
            if (target != null) {
                target.SetActive(true);
            }
        }
        else {
            if (target != null) {
                target.SetActive(false);
            }
        }
    }

}
