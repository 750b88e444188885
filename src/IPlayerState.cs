/*
 * A player state contract exposing a single integer through getHp.
 */
using UnityEngine;

public interface IPlayerState
{
    int getHp();
}
