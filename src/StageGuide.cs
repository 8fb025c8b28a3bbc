/*
 * Shows a guide object above the player from InstallTriggerForNextSector until StartNextRound.
 * Awake measures the object's rendered size once and hides it. While the object is shown,
 * LateUpdate places this transform over the player's CharacterController each frame, and Update
 * replays the go sound every soundDelay seconds. RelayEnd fetches the controller again for a new
 * player object.
 */
using UnityEngine;

public class StageGuide : MonoBehaviour {

	public GameObject obj;
	
	public AudioSource soundLetsGo;
	public float soundDelay = 7.0f;
	
	public float offset = 0.7f;
	
	Bounds objBounds;
	
	CharacterController ccPlayer;
	
	void Awake() {
		// Bounds are measured only here, so later changes to obj's meshes do not affect the
		// placement height.
		objBounds = ObjectMaxBounds(obj);
		
		Hide();
	}
	
	void OnEnable() {
		Messenger.AddListener("InstallTriggerForNextSector", Show);
		Messenger.AddListener("StartNextRound", Hide);
		Messenger.AddListener("RelayEnd", RelayEnd);
	}
	
	void OnDisable() {
		Messenger.RemoveListener("InstallTriggerForNextSector", Show);
		Messenger.RemoveListener("StartNextRound", Hide);
		Messenger.RemoveListener("RelayEnd", RelayEnd);
	}
	
	void Start() {
	}
	
	/// <summary>
	/// Accumulates only while obj is active and is not reset by Hide, so a new Show continues the
	/// count.
	/// </summary>
	float _soundDelay = 0f;

	void Update() {
		if (obj.activeSelf) {
			_soundDelay += Time.deltaTime;

			if (_soundDelay >= soundDelay) {
				// A clip still playing is not restarted, but the timer resets anyway.
				if (soundLetsGo.isPlaying == false) {
					soundLetsGo.Play();
				}
				
				_soundDelay = 0f;
			}
		}
	}
	
	void LateUpdate() {
		if (obj.activeSelf) {
			if (ccPlayer != null) {
				// Height is player y plus controller height plus half the object's height plus
				// offset; e.g. 0 + 2 + 0.5 + 0.7 puts the guide at 3.2.
				transform.position = new Vector3(ccPlayer.transform.position.x, 
												ccPlayer.transform.position.y + ccPlayer.height + objBounds.extents.y + offset, 
												ccPlayer.transform.position.z);
			} else {
				
				// While no controller is known, each frame searches for the Player tag until one
				// appears.
				GameObject go = GameObject.FindGameObjectWithTag("Player");
				
				if (go != null) {
					ccPlayer = go.GetComponent<CharacterController>();	
				}
				
			}
		}
	}
	
	void Show() {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		
		if (go != null) {
			ccPlayer = go.GetComponent<CharacterController>();	
		}
		
		obj.SetActive(true);
	}
	
	void RelayEnd() {
		GameObject go = GameObject.FindGameObjectWithTag("Player");
		
		ccPlayer = go.GetComponent<CharacterController>();
	}
	
	void Hide() {
		obj.SetActive(false);
	}
	
    /// <summary>
    /// Returns the union of the world bounds of every MeshRenderer on obj and its children,
    /// inactive ones included. It returns a zero box at the origin for a null obj or when there are
    /// no renderers.
    /// </summary>
    Bounds ObjectMaxBounds(GameObject obj) 
    {
        bool hasMeshRenderer = false;
        Bounds maxBounds = new Bounds(new Vector3(0f,0f,0f), new Vector3(0f,0f,0f));
        
        if (obj == null) return maxBounds;
        
        MeshRenderer mr = obj.GetComponent<MeshRenderer>();
        
        if (mr != null) {
            maxBounds.SetMinMax(mr.bounds.min, mr.bounds.max);
            hasMeshRenderer = true;  
        }
        
        MeshRenderer[] meshRenderers = obj.GetComponentsInChildren<MeshRenderer>(true);
        
        for (int i = 0; i < meshRenderers.Length; i++) {
        	
            if (meshRenderers[i] != null) {
                
                // hasMeshRenderer makes the first renderer replace the zero box, so the origin is
                // not pulled into the union.
                if (hasMeshRenderer) {
                
                	float minX = maxBounds.min.x;
                	float minY = maxBounds.min.y;
                	float minZ = maxBounds.min.z;
                     
                     // Per axis, keep the smaller min and the larger max; e.g. x ranges [-1,1] and
                     // [0,3] merge to [-1,3].
                     if (maxBounds.min.x > meshRenderers[i].bounds.min.x) {
                         minX = meshRenderers[i].bounds.min.x;
                     }
                     if (maxBounds.min.y > meshRenderers[i].bounds.min.y) {
                         minY = meshRenderers[i].bounds.min.y;
                     }
                     if (maxBounds.min.z > meshRenderers[i].bounds.min.z){
                         minZ = meshRenderers[i].bounds.min.z;
                     }
                     
                     float maxX = maxBounds.max.x;
                     float maxY = maxBounds.max.y;
                     float maxZ = maxBounds.max.z;
                     
                     if (maxBounds.max.x < meshRenderers[i].bounds.max.x) {
                         maxX = meshRenderers[i].bounds.max.x;
                     }
                     if (maxBounds.max.y < meshRenderers[i].bounds.max.y) {
                         maxY = meshRenderers[i].bounds.max.y;
                     }
                     if (maxBounds.max.z < meshRenderers[i].bounds.max.z) {
                         maxZ = meshRenderers[i].bounds.max.z;
                     }
                     
                    maxBounds.SetMinMax(new Vector3(minX, minY, minZ),
                                        new Vector3(maxX, maxY, maxZ));
                } else {
                    maxBounds.SetMinMax(meshRenderers[i].bounds.min, meshRenderers[i].bounds.max);
                    hasMeshRenderer = true;  
                } 
            }
        }
         
        return maxBounds;
    }
}
