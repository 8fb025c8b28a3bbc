/*
 * Marks earned at a level: stat index 1 at level 6 lights (6-2)/4+1 = 2 marks.
 */
using UnityEngine;

public class UICharacterStat : MonoBehaviour
{
	public int index;
	public GameObject up;
	public GameObject[] marks;
	
	void SetupLevel(int level)
	{
		int num = 0;
		for(int i=0;i<marks.Length;i++)
		{
			marks[i].SetActive(false);
		}
		
		if(level > index)
		{
			num = (level - (index + 1)) / 4 + 1;
			for(int i=0;i<num;i++)
			{
				marks[i].SetActive(true);
			}
		}
		
		// The up marker shows below level 20 when level%4 matches index, e.g. level 5 for index 1.
		if(level < 20 && level%4 == index)
		{
			up.SetActive(true);
		}else{
			up.SetActive(false);
		}
	}
}
