/*
 * Scrolls one material's texture offset by uvAnimationRate per second, using unscaled time when
 * ignoreTimeScale is set. It also sets that material's tiling to (1, tiling).
 */
using UnityEngine;

public class UvAnimation : IgnoreTimeScale {	
	public int materialIndex = 0;
	public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
	public string textureName = "_MainTex";
	
	public float tiling = 0.5f;
	
	public bool ignoreTimeScale = true;
	
	///Update UV Coords
	Vector2 uvOffset = Vector2.zero;
	
	Vector2 tilingVec = new Vector2(1f, 0.5f);
	
	void LateUpdate() {	
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		
		// The offset grows even while the renderer is disabled, so scrolling resumes further
		// along.
		uvOffset += ( uvAnimationRate * delta );
		
		if( this.renderer.enabled ) {
			tilingVec.y = tiling;
			this.renderer.materials[ materialIndex ].SetTextureScale(textureName, tilingVec);
			
			this.renderer.materials[ materialIndex ].SetTextureOffset( textureName, uvOffset );
		}
	}

}
