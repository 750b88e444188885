// The zombie mode's parts that a Resources placeholder lacks: the grenades both modes throw (Prefabs/grenades_1..3, and
// the flame a burn leaves), the zombies tagged "Zombie" as the blasts find them, the tagged object the one that walks (the
// AI's zombieObject) and holds a head and a body; and the endless scene's grenade button, zoom slider, best-wave popup and
// the scope's field of view.
using UnityEngine;

public static class ZombieEndlessPrefabs
{
	public static void register()
	{
		grenade<Grenade>("grenades_1");
		grenade<HighGrenade>("grenades_2").AddComponent<MeshRenderer>();
		grenade<BurnGrenade>("grenades_3");
		GameObject fire = Resources.make_prefab("buff_fire", null);
		fire.AddComponent<ParticleSystem>();
		Resources.add("Prefabs/buff_fire", fire);
		foreach (string name in ZombieScenes.ZOMBIES)
		{
			GameObject zombie = Resources.Load<GameObject>("Zombies/" + name);
			if (zombie.GetComponentInChildren<ZombieHead>(true) != null) continue;
			zombie.tag = "Zombie";
			FSMZombieAI ai = zombie.GetComponent<FSMZombieAI>();
			Object.DestroyImmediate(ai.zombieObject);
			ai.zombieObject = zombie;
			part<ZombieHead>(zombie, "Head", 1.7f).zombieAI = zombie;
			part<ZombieBody>(zombie, "Body", 1f).zombieAI = zombie;
		}
	}

	static GameObject grenade<T>(string name) where T : Component
	{
		GameObject go = Resources.make_prefab(name, typeof(T));
		go.AddComponent<Rigidbody>();
		Resources.add("Prefabs/" + name, go);
		return go;
	}

	static T part<T>(GameObject prefab, string name, float height) where T : Component
	{
		T c = Resources.make_prefab(name, typeof(T)).GetComponent<T>();
		c.transform.SetParent(prefab.transform, false);
		c.transform.localPosition = new Vector3(0f, height, 0f);
		return c;
	}

	public static void build(EndlessSniperUIManager uim, EndlessSniperController controller)
	{
		// The grenade button (shown with a grenade equipped) and the scope's zoom slider (at 0, where the scope starts).
		uim.grenadeBtnObject = ZombieScenes.button("_throwGrenade", uim.transform, uim, "_throwGrenade");
		UISlider zoom = new GameObject("Zoom").AddComponent<UISlider>();
		zoom.transform.SetParent(uim.transform, false);
		zoom.value = 0f;
		zoom.onChange.Add(new EventDelegate(() => uim.OnUpdateFV(UIProgressBar.current.value)));
		// The best-wave popup: its reward grid and its close button.
		GameObject best = Resources.make_prefab("bestWave", typeof(EndlessSniperBestWaveViewController));
		EndlessSniperBestWaveViewController view = best.GetComponent<EndlessSniperBestWaveViewController>();
		view.itemParent.gameObject.AddComponent<UIGridMid>();
		ZombieScenes.button("OnClose", best.transform, view, "OnClose");
		uim.bestWave = best;
		// The rifles' scope zooms between these fields of view; a high grenade's blast shakes the camera (the kit's kick).
		foreach (EndlessSniperWeaponBehavior weapon in controller.endlessSniperWeaponBehaviors)
		{
			weapon.minFV = 10f;
			weapon.maxFV = 40f;
		}
		Camera.main.gameObject.AddComponent<CameraKick>();
	}
}
