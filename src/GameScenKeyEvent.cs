/*
 * Returns to the previous level through LevelController whenever Escape is pressed.
 */
using UnityEngine;

public class GameScenKeyEvent : MonoBehaviour {
		void Start () 
		{
		}
		
		void Update () 
		{
		        if (Input.GetKeyDown (KeyCode.Escape))
		        {
		            LevelController.GetInstance ().backLastLevel ();
		        }
		}
}
