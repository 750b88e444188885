/*
 * In the editor, sends play mode started from any other scene back to scene 0, unless the loading
 * scene has already run.
 */
using System;
using UnityEngine;

public class LoadingSceneRedirect : MonoBehaviour
{
	void Awake()
	{
		if( Application.isEditor && !LoadingSceneLogic.LoadingSceneShown )
		{
			Array.ForEach( GameObject.FindObjectsOfType( typeof( GameObject ) ) as GameObject[], x => GameObject.DestroyImmediate( x ) );
			Application.LoadLevel( 0 );
		}
		else
		{
			Destroy( this.gameObject );
		}
	}
}
