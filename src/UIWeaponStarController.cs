using UnityEngine;

// The star row under a weapon in the endless sniper weapon choice.
public class UIWeaponStarController : MonoBehaviour
{
}
