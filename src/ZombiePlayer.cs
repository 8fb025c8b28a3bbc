/*
 * Zombie subtype that can attach an infection text label, loaded from the GUI/Infection Text
 * resource, under a given parent. It fills the label with a nickname, message and URL and points
 * it at this zombie's transform.
 */
using UnityEngine;

public class ZombiePlayer : Zombie
{
	public int initHealth;
	public float initSpeed;
	
    /// <summary>
    /// Infection Text 등록
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="nickname"></param>
    /// <param name="message"></param>
    /// <param name="url"></param>
	public void SetupMessage(Transform parent, string nickname, string message, string url)
	{
		GameObject instance = Instantiate(Resources.Load("GUI/Infection Text")) as GameObject;
		
		if(instance != null)
		{
			instance.transform.parent = parent;
			// Assigning the parent keeps world scale by changing local scale, so local scale is
			// reset to one to follow the parent's scale.
			instance.transform.localScale = Vector3.one;

			InfectionText infection = instance.GetComponent<InfectionText>();
			infection.Setup(nickname, message, url);
			infection.target = this.transform;
		}
	}
}
