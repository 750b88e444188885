/*
 * Abstract MonoBehaviour that exposes the reward generator configured on a scene object.
 */
using UnityEngine;

public abstract class RewardGeneratorBaseComponent : MonoBehaviour
{
    protected RewardGeneratorBaseComponent()
    {
    }

    public abstract RewardGeneratorBase Generator
    {
        get;
    }
}
