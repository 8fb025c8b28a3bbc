/*
 * Queues its tooltip the first time the assist level matches level, then disables itself, which
 * removes its listener so the tip is sent once.
 */
using UnityEngine;

public class UIStageTipBomb : MonoBehaviour
{
	public AssistType level;
	public Tooltip tooltip;
	
	void OnEnable()
	{
		Messenger<AssistType>.AddListener("UpdateAssistUI", UpdateAssistUI);
	}
	
	void OnDisable()
	{
		Messenger<AssistType>.RemoveListener("UpdateAssistUI", UpdateAssistUI);
	}
	
	void UpdateAssistUI(AssistType type)
	{
		if(type == level)
		{
			Messenger<Tooltip>.Broadcast("AddToolTip", tooltip);
			this.enabled = false;
		}
	}	
}
