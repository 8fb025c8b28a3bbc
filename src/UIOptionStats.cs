/*
 * Fills the statistics labels once at start from the player's record held on ZombieServer. They
 * are not refreshed if the record changes later.
 */
using UnityEngine;

public class UIOptionStats : MonoBehaviour
{
    public UILabel highsocre;
    public UILabel totalKill;
    public UILabel maxCombo;
    public UILabel playCount;
    public UILabel totalGold;

    void Start()
    {
        PlayerRecord record = ZombieServer.instance.record;

        highsocre.text = record.highScore.ToString();
        totalKill.text = record.totalKill.ToString();
        maxCombo.text = record.maxCombo.ToString();
        playCount.text = record.playCount.ToString();
        totalGold.text = record.totalGold.ToString();
    }
}
