/*
 * On start, destroys mark if any sentrygun is selected, then removes this component.
 */
using UnityEngine;

public class SentrygunMarkRemover : MonoBehaviour {

	public GameObject mark;

    void Start() {

	    if (ZombieServer.instance.selectedSentrygun != 0) {
	        Destroy(mark);
	    }
	    
	    Destroy(this);
	}
}
