/*
 * Abstract component whose evaluate answers one yes-or-no game condition.
 */
using UnityEngine;

public abstract class GameConditionBase : MonoBehaviour
{
    public abstract bool evaluate();
}
