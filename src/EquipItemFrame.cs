/*
 * Passes a clicked frame and its name to the manager to set the slot.
 */
using UnityEngine;

public class EquipItemFrame : MonoBehaviour {

    public EquipManagerLogic manager;

    void OnClick()
    {
        manager.SetForceSlot(gameObject, gameObject.name);
    }

    void Start () {		
	}

    void Update () {		
	}
}
