/*
 * Controls the in-stage overlay. While enabled it listens for the combo panel, pause disabling,
 * boss spawn and time bonus messages. Start hides the combo panel and broadcasts the player
 * weapon's icon, bullet sprite and bullet count. It also broadcasts EnableStageUI and a gold
 * refresh with 0 so the other overlay widgets set themselves up. In Survival mode it swaps the tip
 * for the timer and map. A boss spawn replaces the map with the boss health bar bound to that
 * boss.
 */
using UnityEngine;

public class UIStage : MonoBehaviour
{
    public UIButton buttonPause;
    public GameObject comboPanel;
    public GameObject buttonEMP;
    public GameObject slowCombo;
    public GameObject timeBonus;
    public GameObject tip;
	public GameObject timer;
	public GameObject map;
	public GameObject bossHp;
    public GameObject debugGroup;
	
	void OnEnable()
	{
		Messenger.AddListener("ShowComboPanel", ShowComboPanel);
        Messenger.AddListener("HideComboPanel", HideComboPanel);
        Messenger.AddListener("DisablePauseButton", DisablePauseButton);
        Messenger<ZombieBoss>.AddListener("SpawnBoss", SpawnBoss);
        Messenger<int>.AddListener("AddTimeBonus", AddTimeBonus);
	}

    void OnDisable()
    {
        Messenger.RemoveListener("ShowComboPanel", ShowComboPanel);
        Messenger.RemoveListener("HideComboPanel", HideComboPanel);
        Messenger.RemoveListener("DisablePauseButton", DisablePauseButton);
        Messenger<ZombieBoss>.RemoveListener("SpawnBoss", SpawnBoss);
        Messenger<int>.RemoveListener("AddTimeBonus", AddTimeBonus);
    }

	void Start()
	{
        comboPanel.SetActive(false);

        // The player is found by tag; without one, the weapon and bullet broadcasts are skipped.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            WeaponPlayer wp = player.GetComponent<WeaponPlayer>();
            Messenger<string, string>.Broadcast("OnChangedWeapon", wp.data.icon, wp.bulletSprite, MessengerMode.DONT_REQUIRE_LISTENER);
            Messenger<int>.Broadcast("UpdateBulletCount", wp.bulletCount, MessengerMode.DONT_REQUIRE_LISTENER);
        }
        
        Messenger.Broadcast("EnableStageUI", MessengerMode.DONT_REQUIRE_LISTENER);
        Messenger<int>.Broadcast("RefeshGoldUI", 0, MessengerMode.DONT_REQUIRE_LISTENER);
		
		if(ZombieServer.instance.gameMode == GameMode.Survival)
		{
			tip.SetActive(false);
			timer.SetActive(true);
			map.SetActive(true);
		}
	}

    void ShowComboPanel()
    {
        comboPanel.SetActive(true);
        // The panel is activated before being told to show its combo display.
        comboPanel.SendMessage("ShowComboUI", SendMessageOptions.DontRequireReceiver);
    }

    void HideComboPanel()
    {
        // The panel is left active here; hiding is left to whatever handles HideComboUI.
        comboPanel.SendMessage("HideComboUI", SendMessageOptions.DontRequireReceiver);
    }

    void ActiveSlowCombo()
    {
        slowCombo.SetActive(true);
    }

    void UpdateComboProgressUI(float value)
    {
        comboPanel.SendMessage("UpdateComboProgress", value, SendMessageOptions.DontRequireReceiver);
    }

    void OnButtonEMP()
    {
        Messenger.Broadcast("UseEMP", MessengerMode.DONT_REQUIRE_LISTENER);
    }
	
	void SpawnBoss(ZombieBoss inst)
	{
		bossHp.SetActive(true);
        map.SetActive(false);
		// The health bar is given the boss instance right after it is activated.
		bossHp.GetComponent<UIStageBossHp>().bossInstance = inst;
	}
    
    void AddTimeBonus(int bonus)
    {
        timeBonus.SetActive(true);
        // Sent with default options, so a missing Show receiver is reported as an error rather
        // than ignored.
        timeBonus.SendMessage("Show", bonus);
    }

    void DisablePauseButton()
    {
        buttonPause.isEnabled = false;
    }
}
