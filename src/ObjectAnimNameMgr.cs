using UnityEngine;

// Hands out the clip names of an animated object and finds the clip an animation really holds for a logical name.
public class ObjectAnimNameMgr
{
	private static ObjectAnimNameMgr m_instance;

	public static ObjectAnimNameMgr GetInstance()
	{
		if (m_instance == null)
			m_instance = new ObjectAnimNameMgr();
		return m_instance;
	}

	public ObjectAnimName CreateObjectAnim(string name)
	{
		switch (name.ToLowerInvariant())
		{
			case "camera": return new CameraAnimName();
			case "ak": case "ak47": return new AKAnimName();
			case "bolt": return new BoltAnimName();
			case "dao": case "yangdao": return new DaoAnimName();
			case "elecsaw": case "electricsaw": return new ElecSawAnimName();
			case "katana": return new KatanaAnimName();
			case "mfour": case "m4": return new MFourAnimName();
			case "mgl": return new MGLAnimName();
			default: return new ObjectAnimName();
		}
	}

	// A model's clip is named either exactly as asked or with a "[number]" prefix before the name.
	public static string GetActualAnimName(Animation animation, string animName)
	{
		if (animation == null || animName == null || animation.GetClip(animName) != null)
			return animName;
		foreach (AnimationState state in animation)
		{
			int end = state.name.IndexOf(']');
			if (end >= 0 && state.name.Substring(end + 1) == animName)
				return state.name;
		}
		return animName;
	}
}
