public enum RopeState : int
{
    Idle = 0,
    Entering,
    Exiting,
    Raising,
    Lowering,
    Moving,
    ReturningToBin,
    ResolvingMovement,
    WaitingAtBottom,
    WaitingAtTop,
    WaitingAtBin,
    Wiggling,
    CenteringOnObject,
};
