/*
 * Checks the save layer two ways. SaveStateExporter must round-trip typed dictionaries through a
 * named file and must refuse missing, garbled or cut-short files. An EncodedInt saved under a key
 * must also survive SaveSystem's save and load of the whole game state.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void save_file_keeps_ints_floats_and_strings()
	{
		SaveStateExporter.save_game_state_to_file("Test", new Dictionary<string, int> { { "coins", 250 } },
			new Dictionary<string, float> { { "volume", 0.5f } }, new Dictionary<string, string> { { "name", "claw" } });

		var ints = new Dictionary<string, int>();
		var floats = new Dictionary<string, float>();
		var strings = new Dictionary<string, string>();
		// Loading fills the caller's dictionaries and returns true, and each value must come back
		// as it was written.
		Assert.True(SaveStateExporter.load_game_state_from_file("Test", ints, floats, strings));
		Assert.Equal(250, ints["coins"]);
		Assert.Equal(0.5f, floats["volume"]);
		Assert.Equal("claw", strings["name"]);
	}

	[Fact]
	public void damaged_or_missing_save_file_is_refused()
	{
		var ints = new Dictionary<string, int>();
		// No file named Missing was written, so the load must return false.
		Assert.False(SaveStateExporter.load_game_state_from_file("Missing", ints, null, null));

		File.WriteAllBytes(Path.Combine(SaveDir, "Broken.sav"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 });
		Assert.False(SaveStateExporter.load_game_state_from_file("Broken", ints, null, null));
		// A refused load must leave the caller's dictionary untouched.
		Assert.Empty(ints);

		// A whole header, then a count of five entries with none after it.
		byte[] cut = new byte[16];
		// BlockCopy lays the four ints out as 16 bytes in the machine's byte order.
		System.Buffer.BlockCopy(new[] { 12, 1, 0, 5 }, 0, cut, 0, 16);
		File.WriteAllBytes(Path.Combine(SaveDir, "Cut.sav"), cut);
		Assert.False(SaveStateExporter.load_game_state_from_file("Cut", ints, null, null));
	}

	[Fact]
	public void encoded_int_keeps_its_amount_across_a_reload()
	{
		EncodedInt coins = new EncodedInt();
		coins.load("Coins", 10);
		coins.Value = 1234;
		coins.save("Coins");
		SaveSystem.save_game_state("GrabToy");

		SaveSystem.load_game_state("GrabToy");
		EncodedInt reloaded = new EncodedInt();
		// A fresh instance loading the same key after the reload must see 1234, not the default of
		// 10.
		reloaded.load("Coins", 10);
		Assert.Equal(1234, reloaded.Value);
		Assert.Equal(1234, reloaded.Value);
	}
}
