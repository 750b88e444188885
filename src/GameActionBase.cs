/*
 * Abstract serializable game action with a single activate entry point.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class GameActionBase
{
    public abstract void activate();
}
