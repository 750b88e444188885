/*
 * Prize lines valued in steps of 100, from LineA at 100 to LineK at 1100; Invalid stays zero.
 */
using UnityEngine;
using UnitTest;

public enum PrizeLineType : int
{
    Invalid = 0,
    LineA = 100,
    LineB = 200,
    LineC = 300,
    LineD = 400,
    LineE = 500,
    LineF = 600,
    LineG = 700,
    LineH = 800,
    LineI = 900,
    LineJ = 1000,
    LineK = 1100
};
