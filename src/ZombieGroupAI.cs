/*
 * When a zombie is hit, gives every object tagged "ZombieEnemy" that has an AIBehaviors component
 * the single player tag "Player".
 */
using UnityEngine;

public class ZombieGroupAI : MonoBehaviour {

    public void OnZombieGotHit()
    {
        Debug.Log("OnZombieGotHit");
        GameObject []zambies = GameObject.FindGameObjectsWithTag("ZombieEnemy");
        foreach(GameObject go in zambies)
        {
            AIBehaviors zambie = go.GetComponent<AIBehaviors>();
            if(zambie != null)
            {
                // A fresh array is passed to each zombie.
                string[] tags = new string[] { "Player" };
                zambie.SetPlayerTags(tags);
            }
        }
    }
	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
