/*
 * Abstract reward unlocked at a player level given by each subclass.
 */
using System;

[Serializable]
public abstract class RewardLevelUnlock : RewardBase
{
    protected RewardLevelUnlock()
    {
    }

    public abstract int UnlockLevel
    {
        get;
    }
}
