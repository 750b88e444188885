using UnityEngine;
using Xunit;

// The claw game's jobs, from the start as the program joins them.
public class ClawJobTests : GameTest
{
	[Fact]
	public void the_start_loads_the_main_scene_and_shows_the_lobby()
	{
		start_claw_game();
		Assert.Equal("Main(EN)", Application.loadedLevelName);
		Assert.True(ScreenManager.Instance.is_active<ScreenMachines>());
		Assert.NotNull(UIManager.HUDTop);
		Assert.NotNull(UIManager.HUDBottom);
	}
}
