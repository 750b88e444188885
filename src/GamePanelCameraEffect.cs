/*
 * Advances rate by speed times elapsed seconds each frame; ExecuteInEditMode makes Update run in
 * the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GamePanelCameraEffect : MonoBehaviour {
	public float rate = 0f;
	public Texture2D mask;
	private float cutRate;
	public float speed = 1f;
	
	void OnRenderImage(RenderTexture source, RenderTexture destination) {
	}
	
	void Start () {
	}
	
	void Update () {
		rate += speed * Time.deltaTime;
	}
}
