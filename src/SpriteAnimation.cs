/*
 * Plays a timed sprite sequence on the UISprite. Each element's time passes before the next sprite
 * shows, bgm starts when the first time elapses, and NextScene is broadcast once after the last.
 */
using UnityEngine;

public class SpriteAnimation : MonoBehaviour {

	[System.Serializable]
	public class Element {
		public string spriteName;
		public float time;
	}
	
	public Element[] sprites;

	UISprite _sprite;
	
	public AudioSource bgm;
	
	void Awake() {
		_sprite = GetComponent<UISprite>();		
	}

	void Start () {
	}
	
	float elapsedTime = 0f;
	int index = 0;
	
	// Update is called once per frame
	void Update () {
		if (index < sprites.Length) {
			
			elapsedTime += Time.deltaTime;
			// Example: times 1 and 2 start bgm at 1 s and broadcast at 3 s; leftover time is
			// dropped on each reset.
			if (elapsedTime >= sprites[index].time) {
				elapsedTime = 0f;
				
				if (index == 0) {
					bgm.Play();
				}
				
				index++;
				
				if (index >= sprites.Length) {
					Messenger.Broadcast("NextScene", MessengerMode.DONT_REQUIRE_LISTENER);
				} else {
					_sprite.spriteName = sprites[index].spriteName;
				}
			}
		}
	}
}
