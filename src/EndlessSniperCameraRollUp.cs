/*
 * Holds a maxAngle of 30, and its rollUp, Start and Update bodies are empty.
 */
using UnityEngine;

public class EndlessSniperCameraRollUp : MonoBehaviour {

    public float maxAngle = 30;
    void Start()
    {
	
    }
    public void rollUp()
    {
    }
    void Update()
    {
	}
}
