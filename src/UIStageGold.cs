/*
 * Adds up gold from RefeshGoldUI messages, starting at zero, and shows the total with the offset
 * object kept just left of the label.
 */
using UnityEngine;

public class UIStageGold : MonoBehaviour 
{
	public UILabel _gold;
	public Transform _offset;
	
	int _uiGold;
    
	void OnEnable()
	{
		Messenger<int>.AddListener("RefeshGoldUI", Refresh);
	}
	
	void OnDisable()
	{
		Messenger<int>.RemoveListener("RefeshGoldUI", Refresh);
	}
	
	void Awake () 
	{
		_uiGold = 0;
	}

	void Start ()
	{
	}

	void Update ()
	{
	}
	
	void Refresh(int addGold)
	{
		_uiGold += addGold;
        // The n format adds decimals, so only the part before the dot is kept: 12345 shows as
        // 12,345 under a culture that uses those separators.
        string[] tokens = string.Format ("{0:n}", _uiGold).Split ('.');
        _gold.text = tokens[0];

		_gold.MakePixelPerfect();
		float width = _gold.relativeSize.x * _gold.font.size;
		_offset.transform.localPosition = new Vector3(_gold.transform.localPosition.x - (width+8), _offset.transform.localPosition.y, _offset.transform.localPosition.z);
	}
}
