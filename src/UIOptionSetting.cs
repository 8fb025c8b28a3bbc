/*
 * Sets the sound and specification checkboxes from the server-held settings when the page starts.
 * Each box is checked only when its value is above zero.
 */
using UnityEngine;

public class UIOptionSetting : MonoBehaviour
{
    public UICheckbox checkBGM;
    public UICheckbox checkEffectSound;
    public UICheckbox checkSpecification;

    void Start()
    {
        if(ZombieServer.instance.volumeBGM>0f)
        {
            checkBGM.isChecked = true;
        }
        else
        {
            checkBGM.isChecked = false;
        }

        if(ZombieServer.instance.volumeEffect > 0f)
        {
            checkEffectSound.isChecked = true;
        }
        else
        {
            checkEffectSound.isChecked = false;
        }

        checkSpecification.isChecked = ZombieServer.instance.specification > 0;
    }
}
