/*
 * Empty component marked to run in edit mode as well as play.
 */
using UnityEngine;


[ExecuteInEditMode]
public class AutoFormatter : MonoBehaviour
{
}
