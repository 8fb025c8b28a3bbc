/*
 * When the global specification value is 1, swaps every child renderer material whose name
 * contains M_color for the unlit resource. It covers skinned meshes, meshes and particle systems,
 * including inactive children. The swapped-in materials are recorded and destroyed with this
 * component.
 */
using UnityEngine;
using System.Collections.Generic;

public class GraphicSpecification : MonoBehaviour{
	private List<Material> materialList = new List<Material>();
	
	~GraphicSpecification(){
	}
	
	void _modify(){
		if( ZombieServer.instance.specification == 1 ){
			SkinnedMeshRenderer[] skinnedMeshObjs = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>( true );
			for( int i = 0; i < skinnedMeshObjs.Length; ++i ){
				if ( skinnedMeshObjs[i].material.name.Contains("M_color") ){
					// Reading material here gives this renderer's own instance, which is destroyed
					// before the shared unlit material is assigned.
					Destroy( skinnedMeshObjs[i].material );
					skinnedMeshObjs[i].material = Resources.Load("Material/M_color_unlit", typeof( Material )) as Material;
					materialList.Add( skinnedMeshObjs[i].material );
				}
			}
			
			MeshRenderer[] meshObjs = gameObject.GetComponentsInChildren<MeshRenderer>( true );
			for( int i = 0; i < meshObjs.Length; ++i ){
				if ( meshObjs[i].material.name.Contains("M_color") ){
					Destroy( meshObjs[i].material );
					meshObjs[i].material = Resources.Load("Material/M_color_unlit", typeof( Material )) as Material;
					materialList.Add( meshObjs[i].material );
				}
			}
			
			ParticleSystem[] particleObjs = gameObject.GetComponentsInChildren<ParticleSystem>( true ); //Particle
			for( int i = 0; i < particleObjs.Length; ++i ){
				if ( particleObjs[i].renderer.material.name.Contains("M_color") ){
					Destroy( particleObjs[i].renderer.material );
					particleObjs[i].renderer.material = Resources.Load("Material/M_color_unlit", typeof( Material )) as Material;
					materialList.Add( particleObjs[i].renderer.material );
				}
			}
		}
	}
	
	void _destroy(){
		// Runs from OnDestroy and destroys each recorded material that still exists.
		for( int i = 0; i < materialList.Count; ++i ){
			if( materialList[i] != null ){
				Destroy( materialList[i] );
			}
		}
		materialList.Clear();
	}
	
	// Use this for initialization
	void Awake(){
		_modify();
	}
	
	void OnDestroy(){
		_destroy();
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
