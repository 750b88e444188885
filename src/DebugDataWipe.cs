/*
 * Debug component that erases saved data and closes the game. It survives scene loads and
 * deactivates every other GameObject. It signs out of Google Play Games when connected, deletes
 * the GrabToy save data and all PlayerPrefs, then quits, waiting for the end of a frame between
 * steps.
 */
using System.Collections;
using UnityEngine;

public class DebugDataWipe : MonoBehaviour {
    private void Awake() {
        Object.DontDestroyOnLoad(base.gameObject);
        StartCoroutine(data_wipe_coroutine());
    }
    private IEnumerator data_wipe_coroutine() {
        GameObject[] all_objects = Object.FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach (GameObject obj in all_objects) {
            // Skips its own object, because deactivating it would stop this coroutine.
            if (obj != base.gameObject) {
                obj.SetActive(false);
            }
        }
        yield return new WaitForEndOfFrame();
        if (NetworkStateManager.isConnected) {
            GooglePlayGamesProxy.Instance.sign_out();
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForEndOfFrame();
        SaveSystem.delete_all("GrabToy");
        PlayerPrefs.DeleteAll();
        yield return new WaitForEndOfFrame();
        Application.Quit();
    }
}
