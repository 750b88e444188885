/// <summary>
/// Kinds of feed post, such as level-up, machine unlock or jackpot; LevelUp is the zero default.
/// </summary>
public enum FeedPostType : int
{
    LevelUp = 0,
    ClawMax,
    MachineUnlock,
    MachineComplete,
    Jackpot,
    LoginReward
};
