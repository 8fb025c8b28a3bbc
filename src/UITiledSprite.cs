/*
 * A UISlicedSprite that reports its sprite type as Tiled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite {

    public UITiledSprite()
	{

	}
	
	public override Type type { get { return Type.Tiled; } }
	
}
