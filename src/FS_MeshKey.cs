/*
 * Material plus static flag; with no Equals override, instances compare by reference.
 */
using UnityEngine;

public class FS_MeshKey {
	public FS_MeshKey(Material m, bool s)
	{ isStatic = s; mat = m; }
	public bool isStatic;
	public Material mat;
}
