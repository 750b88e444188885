using UnityEngine;

// The background of an on/off switch; SnipUISwitcher keeps its rate (0 on, 1 off) in step with the knob.
public class UISwitcherBg : MonoBehaviour
{
	public float rate;
}
