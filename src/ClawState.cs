/*
 * Names claw states, with Idle as the zero default, covering opening, closing, waiting and losing
 * an object on return.
 */
using UnityEngine;

public enum ClawState {
    Idle = 0,
    Opening,
    Closing,
    WaitingForRaise,
    WaitingForReturn,
    ObjectLostOnReturn,
};
