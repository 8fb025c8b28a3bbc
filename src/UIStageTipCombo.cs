/*
 * Queues its tooltip once the combo count reaches comboCount, then disables itself so the listener
 * is removed and the tip is sent just once.
 */
using UnityEngine;

public class UIStageTipCombo : MonoBehaviour
{
	public Tooltip tooltip;
	public int comboCount = 5;

	void OnEnable()
	{
		Messenger<int>.AddListener("UpdateComboCountUI", UpdateComboCountUI);
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener("UpdateComboCountUI", UpdateComboCountUI);
	}

	void UpdateComboCountUI(int count)
	{
		//컴보 5가 되면 관련 팁을 출력한다.
		if(count >= comboCount)
		{
			Messenger<Tooltip>.Broadcast("AddToolTip", tooltip);
			this.enabled = false;
		}
	}
}
