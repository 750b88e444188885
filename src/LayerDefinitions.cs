/*
 * Gives named access to the project's layer indices, and each one is looked up by name through
 * LayerMask.NameToLayer on every read instead of being cached.
 */
using UnityEngine;

public static class LayerDefinitions
{
	/// <summary>
	/// NameToLayer returns -1 when no layer with that name exists in the project settings, so a
	/// renamed layer shows up here as -1 rather than as an error.
	/// </summary>
	public static int Claw { get { return LayerMask.NameToLayer("Claw"); } }
	public static int ClawCollision { get { return LayerMask.NameToLayer("ClawCollision"); } }
	public static int GripDetector { get { return LayerMask.NameToLayer("GripDetector"); } }
	public static int HaltRope { get { return LayerMask.NameToLayer("HaltRope"); } }
	public static int Interface { get { return LayerMask.NameToLayer("Interface"); } }
	public static int Joystick { get { return LayerMask.NameToLayer("Joystick"); } }
	public static int Machine { get { return LayerMask.NameToLayer("Machine"); } }
	public static int MachineBoundaryFloor { get { return LayerMask.NameToLayer("MachineBoundaryFloor"); } }
	public static int MachineBoundaryWall { get { return LayerMask.NameToLayer("MachineBoundaryWall"); } }
	public static int PrizeWheelCollision { get { return LayerMask.NameToLayer("PrizeWheelCollision"); } }
	public static int Targeter { get { return LayerMask.NameToLayer("Targeter"); } }
	public static int TouchInput { get { return LayerMask.NameToLayer("TouchInput"); } }
	public static int Tutorial { get { return LayerMask.NameToLayer("Tutorial"); } }
	public static int WorldObject { get { return LayerMask.NameToLayer("WorldObject"); } }
}
