/*
 * Each frame, once bossInstance is set, fills this object's slider with boss health over max
 * health, clamped to 0..1.
 */
using UnityEngine;

public class UIStageBossHp : MonoBehaviour
{
	UISlider hp;
	
	[HideInInspector]
	public ZombieBoss bossInstance;
	
	void Start ()
	{
		hp = GetComponent<UISlider>();
	}

	void Update ()
	{
		if(bossInstance != null)
		{
			float rate =(float)bossInstance.health/(float)bossInstance.maxHealth;
			hp.sliderValue = Mathf.Clamp(rate, 0f, 1f);
		}
	}
}
