/*
 * Moments where an interstitial may be placed, from game start to quitting; Debug is the zero
 * value.
 */
using UnityEngine;

public enum InterstitialPlacement
{
    Debug = 0,
    GameStart,
    Idle,
    MachineChanged,
    PrizeLineComplete,
    MachineComplete,
    ScreenMachineEnter,
    ScreenPrizeLines,
    ScreenClaws,
    ScreenMachineExit,
    ScreenShop,
    NotEnoughCoins,
    OnQuit
};
