/*
 * Fills a label with a level title that cycles every four levels (level 6 reads Level2) and a
 * formatted bonus line.
 */
using UnityEngine;

public class UILevelBonus : MonoBehaviour
{
	public UILabel stats;
	
	public void Setup(int level)
	{
		stats.text = Localization.instance.Get("Level" + level % 4);
		stats.text += "\n" + string.Format(Localization.instance.Get("LevelBonus"), level);
	}
}
