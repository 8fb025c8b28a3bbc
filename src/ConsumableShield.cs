/*
 * Holds shield points that soak up damage and destroy their GameObject once they reach zero or
 * less. Start sets the full value, TakeDamage and Recovery change the current value, and both
 * broadcast the remaining fraction of the full value through UpdateShieldUI.
 */
using UnityEngine;

public class ConsumableShield : MonoBehaviour
{
    [HideInInspector]
    public int shield;

    public int defaultShield;

    // Use this for initialization
    private void Start()
    {
        if (transform.parent == null)
        {
            Destroy(gameObject);
        }

        // For character id 109 the full value is doubled, which also raises the cap that Recovery
        // clamps to.
        if (ZombieServer.instance.selectedCharacter == 109)
        {
            defaultShield *= 2;
        }
        shield = defaultShield;
    }

    private void TakeDamage(int damage)
    {
        shield -= damage;

        Messenger<float>.Broadcast("UpdateShieldUI", (float)shield / (float)defaultShield, MessengerMode.DONT_REQUIRE_LISTENER);

        if (shield <= 0)
        {
            Destroy(gameObject);
        }
    }

    private void Recovery(float ratio)
    {
        float amount = defaultShield * ratio;
        shield += (int)amount;
        // E.g. full 100, current 90, ratio 0.5: adds 50, then clamps back to 100.
        shield = (shield > defaultShield) ? defaultShield : shield;

        Messenger<float>.Broadcast("UpdateShieldUI", (float)shield / (float)defaultShield, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
