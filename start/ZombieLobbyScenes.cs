// The zombie-sniper lobby's other scenes and parts: "Equip" (EquipManagerLogic, a cell for each piece of character gear
// the weapon configuration sells, a frame for each item slot and the grenade slot), the scenes whose code the source
// doesn't hold, registered blank so they load and the back key returns, the daily-task popup with its rows, and the
// story player's weapons. Each lobby scene carries the back-key handler, as the lobby does.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ZombieLobbyScenes
{
	public static readonly string[] BLANK = { "shop", "weapon", "Spinner", "slot", "propsManager", "CasinoTable" };

	public static void register()
	{
		Engine.register_scene("Equip", () => ZombieScenes.build(build_equip));
		foreach (string name in BLANK) Engine.register_scene(name, () => new GameObject("GameScenKeyEvent").AddComponent<GameScenKeyEvent>());
	}

	static void build_equip()
	{
		Transform ui = ZombieScenes.cameras(null);
		new GameObject("GameScenKeyEvent").AddComponent<GameScenKeyEvent>();
		EquipManagerLogic logic = ZombieScenes.add<EquipManagerLogic>("EquipManagerLogic", ui);
		logic.topBarLogic = ZombieScenes.add<TopBarLogic>("Top", ui);
		WeaponConfiguration c = GameZomSetting.GetInstance().weaponConfiguration;
		List<EquipCharacterCell> cells = new List<EquipCharacterCell>();
		foreach (WeaponConfiguration.ShopItem item in c.bulletProofs.Concat<WeaponConfiguration.ShopItem>(c.gloves))
		{
			EquipCharacterCell cell = ZombieScenes.add<EquipCharacterCell>(item.name, logic.transform);
			cell.manager = logic;
			cell.characterItem = item;
			cell.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(cell, "OnBuyOrEquip"));
			cells.Add(cell);
		}
		logic.characterCells = cells.ToArray();
		int slots = GameZomSetting.GetInstance().playerConfiguration.itemSlots.Length;
		foreach (string frame in Enumerable.Range(0, slots).Select(i => "ItemSlot" + i).Append("Grenade"))
			ZombieScenes.add<EquipItemFrame>(frame, logic.transform).manager = logic;
	}

	// The daily-task popup: a row for each task, with its label and its collect button.
	public static GameObject daily_tasks()
	{
		GameObject go = ZombieScenes.popup<DailyTaskViewController>("OnClose");
		DailyTaskViewController view = go.GetComponent<DailyTaskViewController>();
		int rows = GameZomSetting.GetInstance().dailyTaskController.tasks.Length;
		view.taskLabels = new UILabel[rows];
		view.collectButtons = new UIButton[rows];
		for (int i = 0; i < rows; i++)
		{
			Transform row = ZombieScenes.obj("Task" + i, go.transform).transform;
			view.taskLabels[i] = ZombieScenes.add<UILabel>("Label", row);
			view.collectButtons[i] = ZombieScenes.button("Collect", row, view, "OnCollectTapped").GetComponent<UIButton>();
		}
		return go;
	}

	// The kit's weapons are the player's equipped ones, left then right, named as the game finds them, with their stats,
	// and linked to the rounds the game keeps for them. The first is in hand.
	public static GameObject[] equipped_weapons(Transform parent)
	{
		List<GameObject> order = new List<GameObject>();
		foreach (UserWeapon w in new[] { GameZomSetting.GetInstance().mainWeapon, GameZomSetting.GetInstance().secondWeapon })
		{
			if (w == null) continue;
			WeaponBehavior wb = ZombieScenes.add<WeaponBehavior>(w.name, parent);
			wb.damage = w.damage;
			wb.fireRate = (float)w.fireRate;
			wb.reloadTime = (float)w.reloadRate;
			wb.bulletsPerClip = wb.bulletsToReload = w.ammo;
			wb.bulletsLeft = Mathf.Min(w.ammo, w.restAmmo);
			wb.ammo = w.restAmmo - wb.bulletsLeft;
			wb.get_rounds = () => w.restAmmo;
			wb.set_rounds = n => w.restAmmo = n;
			wb.gameObject.SetActive(order.Count == 0);
			order.Add(wb.gameObject);
		}
		return order.ToArray();
	}
}
