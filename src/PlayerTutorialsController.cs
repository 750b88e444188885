/*
 * Loads tutorial step prefabs and records progress. Start picks a step from debugIndex, the
 * endless-sniper first-time flag or the saved tutorialsState, and deactivates the object when none
 * applies. loadTutorialsState then waits, instantiates the matching Resources prefab under parent
 * and hands it this controller. OnStateOver saves the next step number.
 */
using UnityEngine;
using System.Collections;

public class PlayerTutorialsController : MonoBehaviour
{
    public Transform parent;
    public int debugIndex;
    public bool isEndlessSniper;
    
    public void  enableEventMask ()
    {
        foreach (Camera cam in Camera.allCameras)
        {

        }
        return;
    }
    
    public void  loadTutorialsState (int state,float delay)
    {
        StartCoroutine (loadTutorialsStateDelay (state, delay));
    }
    
    IEnumerator  loadTutorialsStateDelay (int state,float delay)
    {
        if (state == 25 || state == 26 || state == 31 || state == 32)
        {
        }
        yield return new WaitForSeconds (delay);
        // State 3 loads Tutorials/Tutorials_3, or Tutorials/Tutorials_Endless_3 in endless mode.
        string name = "Tutorials/Tutorials_" + state;
        if (isEndlessSniper) {
            name = "Tutorials/Tutorials_Endless_" + state;
        }
        GameObject mGo = Instantiate (Resources.Load (name)) as GameObject;
        mGo.transform.parent = parent;
        mGo.transform.localScale = new Vector3 (1, 1, 1);
        mGo.transform.localPosition = new Vector3 (0, 0, 0);        
        mGo.GetComponent<TutorialsBase> ().playerTutorialsController = this;
        parent.transform.parent.localPosition = Vector3.zero;
    }
    
    public void OnStateOver (int state)
    {
        if (!isEndlessSniper) {
            // Advances the saved step, so finishing step 5 stores 6; endless mode never saves
            // progress.
            GameZomSetting.GetInstance ().playerConfiguration.tutorialsState = state + 1;
            GameZomSetting.GetInstance ().save ();
            Debug.Log ("OnStateOver:" + state);
        }
    }
    
    void  Start ()
    {       
        // Saved steps 1 to 48 count as in progress. A debugIndex above 0 forces that step, and
        // endless mode shows step 1 until isNotNewToScopeMode is set.
        if ((GameZomSetting.GetInstance ().playerConfiguration.tutorialsState > 0 && GameZomSetting.GetInstance ().playerConfiguration.tutorialsState <= 48) || debugIndex > 0 || (isEndlessSniper && !GameZomSetting.GetInstance ().playerConfiguration.isNotNewToScopeMode)) {
            if (debugIndex > 0) {
                loadTutorialsState (debugIndex, 0);
            } else if(isEndlessSniper){
                if (!GameZomSetting.GetInstance ().playerConfiguration.isNotNewToScopeMode) {
                    loadTutorialsState (1, 0);
                }
            } else {
                loadTutorialsState (GameZomSetting.GetInstance ().playerConfiguration.tutorialsState, 0);
            }
        } else {
            this.gameObject.SetActive (false);
        }
    }
    
    void  Update ()
    {
        
    }
}
