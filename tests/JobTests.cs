using UnityEngine;
using SecPlayerPrefs;
using Xunit;

/// <summary>
/// One test for each job of the game, from the example's start.
/// </summary>
public class JobTests : GameTest {

	[Fact]
	public void StartLevel () {
		Run ("prefs Level 7", "load GameScene", "frames 2");
		string screen = Run ("screen");
		Assert.Contains ("Level: Game_world: 1 - Game_zone: 7", screen);
		Assert.Contains ("Hp: 100/100", screen);
		Assert.True (EngineHost.Find ("UltraSoundButton").activeSelf);
		Assert.False (EngineHost.Find ("DrillButton").activeSelf == false);
		Assert.Equal (1, SecurePlayerPrefs.GetInt ("lvels_started"));
		AssertNoErrors ();
	}
}
