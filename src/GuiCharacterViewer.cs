/*
 * Shows the shop's selected character as a prefab loaded from Resources and placed under
 * `location`, and rebuilds it on enable and on each UpdateShopCharacter message.
 */
using UnityEngine;

public class GuiCharacterViewer : MonoBehaviour {
    public Transform location;
    private GameObject currentCharacter;

	void OnEnable () {
        Messenger.AddListener("UpdateShopCharacter", UpdateCharacter);        
        UpdateCharacter();
	}

    void OnDisable() {
        Messenger.RemoveListener("UpdateShopCharacter", UpdateCharacter);
    }

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

    void UpdateCharacter() {
        // The previous model is removed first, so only one character sits under location.
        Destroy(currentCharacter);

        string prefabsPath = "GUI/Character/Gui";

        // The character id picks the prefab name suffix; for example, 103 loads
        // GUI/Character/GuiDiejoBoo.
        switch (ZombieServer.instance.selectedCharacter) {
            case 101: prefabsPath += "BraveJoe"; break;
            case 102: prefabsPath += "LovlySue"; break;
            case 103: prefabsPath += "DiejoBoo"; break;
            case 104: prefabsPath += "GiantKing"; break;
            case 105: prefabsPath += "BalleriNa"; break;
            case 106: prefabsPath += "KillerZap"; break;
            case 107: prefabsPath += "InfectedSue"; break;
            case 108: prefabsPath += "InfectedKing"; break;
            case 109: prefabsPath += "AlviriaIn"; break;
        }
        currentCharacter = Instantiate(Resources.Load(prefabsPath)) as GameObject;        
        // Before it has a parent, local values equal world values, so this copies location's world
        // pose. Assigning the parent afterwards keeps that world pose.
        currentCharacter.transform.localPosition = location.position;
        currentCharacter.transform.localRotation = location.rotation;
        currentCharacter.transform.localScale = location.lossyScale;
        currentCharacter.transform.parent = location;
    }
}
