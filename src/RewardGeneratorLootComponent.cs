/*
 * Scene component wrapping a loot reward generator, with its acquisition type set by the caller.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

public class RewardGeneratorLootComponent : RewardGeneratorBaseComponent
{
    [SerializeField]
    private RewardGeneratorLoot m_generator;

    public RewardGeneratorLootComponent()
    {
    }

    /// <summary>
    /// Accepts any acquisition type, unlike the components that only switch between mission and
    /// mystery sources.
    /// </summary>
    public void apply_acquisition_type(AcquisitionType type)
    {
        this.m_generator.AcquisitionType = type;
    }

    public override RewardGeneratorBase Generator
    {
        get
        {
            return this.m_generator;
        }
    }
}
