/*
 * Moves the player icon along the minimap in proportion to the player's distance from the start x
 * given by InitMiniMap. RelayEnd looks up the player object again by its tag.
 */
using UnityEngine;

public class UIStageMap : MonoBehaviour 
{
	GameObject player;
	float uiWidth;
	
	public UISprite bg;
	public UISprite iconPlayer;
	
	float realWidth = 1f;
	float start;
	float end;

	void OnEnable()
	{
		Messenger.AddListener("RelayEnd", RelayEnd);
		Messenger<float, float>.AddListener("InitMiniMap", InitMiniMap);	
	}
	
	void OnDisable()
	{
		Messenger.RemoveListener("RelayEnd", RelayEnd);
		Messenger<float, float>.RemoveListener("InitMiniMap", InitMiniMap);	
	}
	
	void Start () 
	{			
		player = GameObject.FindWithTag("Player");
		uiWidth = bg.cachedTransform.localScale.x;
	}

	void Update ()
	{
		
	}
	
	void LateUpdate ()
	{
		if(player != null)
		{
			float player_pos_x = Mathf.Abs(player.transform.position.x - start);
			// With start 0, end 200 and a bar scaled 100 wide, a player at x 50 puts the icon at
			// 25.
			float ui_pos_x = player_pos_x * uiWidth/realWidth;

			iconPlayer.transform.localPosition = new Vector3(ui_pos_x, 0, 1);
		}
	}

	void InitMiniMap(float _start, float _end)
	{
		start = _start;
		end = _end;
	
		realWidth = Mathf.Abs(end - start);	
		// The clamp keeps the width at 1 or more, so the division in LateUpdate never divides by
		// zero.
		realWidth = Mathf.Clamp(realWidth, 1, realWidth);
	}
	
	void RelayEnd()
	{
		player = GameObject.FindWithTag("Player");
	}
}
