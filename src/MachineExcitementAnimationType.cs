/// <summary>
/// Machine excitement animation kinds, with Invalid as the zero default followed by build-up and
/// celebration stages.
/// </summary>
public enum MachineExcitementAnimationType : int
{
    Invalid = 0,
    ExcitementBuildUp,
    CelebrationStarting,
    CelebrationEnding,
    Celebration,
};
