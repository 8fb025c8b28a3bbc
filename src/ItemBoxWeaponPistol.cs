/*
 * Pistol pickup that chooses between two pickup sounds by the weapon the picker already holds.
 */
using UnityEngine;

public class ItemBoxWeaponPistol : ItemBoxWeapon
{
    public AudioSource audioPickupDual;

    /// <summary>
    /// Repeats the base pickup steps instead of calling base.Pickup, so only one of the two sounds
    /// plays.
    /// </summary>
    public override void Pickup(GameObject target)
    {
        Character character = target.GetComponent<Character>();
        if (character != null)
        {
            Weapon weapon = character.weapon;
            System.Type weaponType = weapon.GetType();
            // The types must match exactly: only a held WeaponPistol or WeaponDualPistol selects
            // the dual sound. A target without a Character plays no sound.
            if (weaponType == typeof(WeaponPistol) || weaponType == typeof(WeaponDualPistol))
            {
                if (audioPickupDual != null)
                {
                    audioPickupDual.Play();
                }
            }
            else
            {
                if (audioPickup != null)
                {
                    audioPickup.Play();
                }
            }
        }

        if (label != null)
        {
            label.SetActive(false);
        }
        box.SetActive(false);
        gameObject.tag = "Untagged";
        isPickuped = true;

        target.SendMessage("EquipWeapon", type, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Checks both sounds, so the box waits for whichever one was played before despawning.
    /// </summary>
    public override bool isPlayingSound
    {
        get
        {
            if (audioPickup != null)
            {
                if (audioPickup.isPlaying)
                {
                    return true;
                }
            }

            if (audioPickupDual != null)
            {
                if (audioPickupDual.isPlaying)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
