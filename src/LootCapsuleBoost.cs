/*
 * A boost capsule. Acquiring it first asks the BoostManager singleton to activate the serialized
 * boost type, with Capsule as the activation source. It then runs the base flow, which gives the
 * bin rewards and raises the acquired event.
 */
using UnityEngine;

/// <summary>
/// A capsule that activates its boost when acquired.
/// </summary>
public class LootCapsuleBoost : LootCapsule
{
	[SerializeField] private BoostType m_acquisition_boost_type = BoostType.Invalid;

	public override CapsuleType CapsuleType { get { return CapsuleType.Boost; } }

	public BoostType AcquisitionBoostType { get { return m_acquisition_boost_type; } set { m_acquisition_boost_type = value; } }

	public override void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		// The boost attempt comes before the base call, so it is made before the acquired event
		// fires.
		MonoBehaviourSingleton<BoostManager>.Instance.try_activate_boost(m_acquisition_boost_type, BoostActivationType.Capsule);
		base.on_acquisition(acquisition_type, screen_position, world_position, grabs_elapsed);
	}
}
