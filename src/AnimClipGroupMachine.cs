/*
 * A clip group tagged in the inspector with a machine excitement animation type, exposed read-only
 * for lookup.
 */
using UnityEngine;

public class AnimClipGroupMachine : AnimClipGroup
{
	#region MEMBERS
	[SerializeField] private MachineExcitementAnimationType	m_excitement_type;
	#endregion

	#region PROPERTIES
	public MachineExcitementAnimationType 		MachineAnimationType		{ get { return m_excitement_type; } }
	#endregion
}
