using System;
using System.Linq;
using Object = UnityEngine.Object;
using UnityEngine;
using Xunit;

// The claw game's notification and debug-tool jobs, from the start as the program joins them.
public class ClawToolJobTests : GameTest
{
	static PlayerResourceManager Res { get { return PlayerResourceManager.Instance; } }

	// Going to the background hands the device the notifications, out of the night; opening the game from the
	// lapsed-player one grants its reward.
	[Fact]
	public void going_to_the_background_schedules_notifications_and_opening_one_grants_its_reward()
	{
		start_claw_game();
		Engine.broadcast("OnApplicationPause", true);
		Assert.All(LocalNotifications.Scheduled, n => Assert.InRange(n.FireTime.Hour, 8, 21));
		LocalNotifications.Notification lapsed = LocalNotifications.Scheduled.Single(n => (string)n.CustomData["type"] == "PlayerLapsed");
		Assert.True(lapsed.FireTime > DateTime.Now.AddDays(6));
		Assert.Equal("Come back for a free gift!", lapsed.Body);

		int coins = Res.get_amount(PlayerResourceType.CurrencyLimited);
		Engine.broadcast("OnApplicationPause", false);
		LocalNotifications.open(lapsed);
		Assert.Equal(coins + 50, Res.get_amount(PlayerResourceType.CurrencyLimited));
	}
}

public class ClawDebugMenuJobTests : GameTest
{
	public override void Dispose()
	{
		Debug.isDebugBuild = false;
		base.Dispose();
	}

	static WidgetDebug Widget { get { return Object.FindObjectOfType<WidgetDebug>(); } }

	// A tap on the debug button, then on the menu's entry of that name.
	static void choose(params string[] entries)
	{
		foreach (string entry in entries)
		{
			UICamera.Tap(Widget.transform.Find("ButtonDebug").gameObject);
			UIPopupList list = Widget.GetComponentInChildren<UIPopupList>();
			Assert.True(list.isOpen);
			UICamera.Tap(list.DropDownList.transform.Cast<Transform>().First(t => t.GetComponent<UILabel>().text.EndsWith(entry)).gameObject);
			Engine.run(2);
		}
	}

	// A debug build shows the debug menu, whose entries lead to the claw cheats and turn one on.
	[Fact]
	public void a_debug_builds_menu_turns_on_a_claw_cheat()
	{
		Debug.isDebugBuild = true;
		Saves.returning_player();
		start_claw_game();
		Assert.NotNull(Widget);
		choose("Claw...", "Cheats...", "Guarantee");
		Assert.True(ClawCheats.Instance.Guarantee);
	}

	// The menu's "Automate" plays the machine by itself (the engine's part: what the claw meets) until the
	// menu stops it, which writes the run's LevelStats to ClawAutomation.csv in the save folder.
	[Fact]
	public void the_claw_automation_plays_grabs_by_itself_and_writes_its_level_stats()
	{
		Debug.isDebugBuild = true;
		Saves.returning_player();
		start_claw_game();
		UICamera.Tap(Object.FindObjectsOfType<WidgetMachine>().First(w => w.Machine.MachineType == MachineType.Arcade).TransformPlay.gameObject);
		Engine.run(120);
		// What the clock brings up (e.g. the missions popup) is dismissed: by the back key first, then by the bot itself.
		press_back_while(() => PopupManager.Instance.is_any_active());
		choose("Claw...", "Automate...", "Dismiss UI", "Automate");
		Assert.True(ClawAutomation.Instance.Active);

		int grabs = Statistics.NumGrabAttempts;
		WorldObject held = null;
		for (int i = 0; i < 3000 && Statistics.NumGrabAttempts < grabs + 3; i++)
		{
			ClawLogic claw = ClawManager.Current;
			if (Rope.Instance.State == RopeState.Lowering)
			{
				// At the bottom the claw meets the object it was centred on, then the floor; over the bin the object falls in.
				held = WorldObjectFactory.Instance.SpawnedObjects.OrderBy(o => Vector2.Distance(new Vector2(o.Position.x, o.Position.z), Rope.Instance.XZ)).First();
				held.transform.position = claw.GripDetector.transform.position;
				claw.GripDetector.SendMessage("OnTriggerEnter", held.GetComponent<Collider>());
				claw.transform.Find("HaltTrigger").SendMessage("OnTriggerEnter", MachineManager.CurrentLogic.transform.Find("Floor").GetComponent<Collider>());
			}
			if (Rope.Instance.State == RopeState.WaitingAtBin && held != null)
			{
				MachineManager.CurrentLogic.transform.Find("AcquisitionBin").SendMessage("OnTriggerEnter", held.GetComponent<Collider>());
				held = null;
			}
			Engine.frame();
		}
		Assert.True(Statistics.NumGrabAttempts >= grabs + 3);
		choose("Automate");
		Assert.False(ClawAutomation.Instance.Active);

		string[] csv = System.IO.File.ReadAllLines(System.IO.Path.Combine(SaveDir, "ClawAutomation.csv"));
		string[] header = csv[0].Split(','), row = csv[1].Split(',');
		Assert.Equal("Player Level", header[0]);
		Assert.True(int.Parse(row[System.Array.IndexOf(header, "Grabs")]) >= 3);
		// Each prize acquired and each source of XP has its column; the XP by source adds up to the XP earned.
		Assert.Contains(header, h => h.StartsWith("ArcadeLine") && row[System.Array.IndexOf(header, h)] == "1");
		Assert.Equal(int.Parse(row[System.Array.IndexOf(header, "Final XP")]), header.Select((h, i) => h.StartsWith("XP: ") ? int.Parse(row[i]) : 0).Sum());
	}
}
