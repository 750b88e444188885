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
    Floor = Idle,       // resting at the top, ready to move
    Retracted = Idle,   // raised back to the top without a catch
};
