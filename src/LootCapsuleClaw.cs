using UnityEngine;

/// <summary>
/// A capsule holding a new claw, added to the claw inventory when acquired.
/// </summary>
public class LootCapsuleClaw : LootCapsule
{
	public override CapsuleType CapsuleType { get { return CapsuleType.Claw; } }

	public override void on_acquisition(AcquisitionType acquisition_type, Vector3? screen_position = null, Vector3? world_position = null, int grabs_elapsed = 0)
	{
		ClawSaveData claw = MonoBehaviourSingleton<ClawHelper>.Instance.generate_new_claw_save_data();
		MonoBehaviourSingleton<ClawInventory>.Instance.add(claw, acquisition_type);
		base.on_acquisition(acquisition_type, screen_position, world_position, grabs_elapsed);
	}
}
