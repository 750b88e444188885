using UnityEngine;

public class GameScenKeyEvent : MonoBehaviour {
		void Start () 
		{
		}
		
		void Update () 
		{
		        if (Input.GetKey (KeyCode.Escape))
		        {
		            LevelController.GetInstance ().backLastLevel ();
		        }
		}
}
