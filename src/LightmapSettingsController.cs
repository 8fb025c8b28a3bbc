using UnityEngine;

[System.Serializable]
public class LightmapTexture {
	public Texture2D lightmapFar;
	public Texture2D lightmapNear;
}

public class LightmapSettingsController : MonoBehaviour {
	public LightmapTexture[] lightmapTextures;
	
	void Start () {
		// An empty array leaves the scene's current lightmaps untouched; otherwise entry i becomes
		// lightmap index i.
		if (lightmapTextures.Length > 0) {
			LightmapData[] lightMapDataList = new LightmapData[lightmapTextures.Length];
			for (int i = 0; i < lightMapDataList.Length; i++) {
				lightMapDataList[i] = new LightmapData();
			}
			for (int i = 0; i < lightMapDataList.Length; i++) {
				lightMapDataList[i].lightmapFar = lightmapTextures[i].lightmapFar;
				lightMapDataList[i].lightmapNear = lightmapTextures[i].lightmapNear;
			}
			
			LightmapSettings.lightmaps = lightMapDataList;		
		}
	}
}
