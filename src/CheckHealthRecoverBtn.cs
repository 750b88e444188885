using UnityEngine;

// Keeps a health-recover item slot usable only while the player's hp is below full.
public class CheckHealthRecoverBtn : MonoBehaviour
{
	public IPlayerState iPlayerState;
	public int fullHp = 100;

	private SnipUIItemSlot m_slot;

	void Update()
	{
		if (m_slot == null)
			m_slot = GetComponent<SnipUIItemSlot>();
		if (m_slot != null && iPlayerState != null)
			m_slot.itemEable = iPlayerState.getHp() < fullHp;
	}
}
