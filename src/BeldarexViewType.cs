/*
 * Names three view kinds with fixed values: offerwall, full-screen ad and video ad.
 */
using UnityEngine;

public enum BeldarexViewType {
    OFFERWALL       = 0,
    FULL_SCREEN_AD  = 1,
    VIDEO_AD        = 2
};
