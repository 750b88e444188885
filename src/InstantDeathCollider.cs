/*
 * Empty component that defines no fields or Unity callbacks, so attaching it changes nothing.
 */
using UnityEngine;

public class InstantDeathCollider : MonoBehaviour
{
}
