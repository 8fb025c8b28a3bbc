using UnityEngine;

public class SentryGunUI : MonoBehaviour {

    public UISlider CoolTime;
    public UISlider Hp;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Keeps the UI facing the camera axis whatever way the unit is rotated.
    /// </summary>
    void LateUpdate()
    {
        this.transform.forward = Vector3.forward;
    }
}
