/*
 * Listens for "UpdateShopCharacter" while enabled and also updates once on enable; UpdateCharacter
 * currently does nothing.
 */
using UnityEngine;

public class UIRankCharacter : MonoBehaviour
{
    void OnEnable()
    {
        Messenger.AddListener("UpdateShopCharacter", UpdateCharacter);

        UpdateCharacter();
    }

    void OnDisable()
    {
        Messenger.RemoveListener("UpdateShopCharacter", UpdateCharacter);
    }

    void UpdateCharacter()
    {
    }
}
