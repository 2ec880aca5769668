/*
 * Drives the menu scene through the Play helpers: the intro screen, moves between its containers,
 * and the army, arena and side choices. It also covers the sound and difficulty options, the lives
 * that Play spends and that time or a finished ad gives back, and the choices that Play hands to
 * the game scene. Each test starts from Menu, which clears PlayerPrefs and sets the ad to fail.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void OpensOnTheIntroWithThreeLivesAndIdlingFigures()
	{
		Menu();
		Assert.True(Shown("StartContainer"));
		Assert.All(new[] { "MainContainer", "PlayContainer", "OptionContainer", "CreditsContainer", "Popup", "Video", "LifeTextTime" }, n => Assert.False(Shown(n)));
		Assert.Equal("3 lives remaining", Text("LifeText"));
		Assert.Equal("ZGUITextures/GUI3Lives", Image("LifeImage"));
		Assert.True(Obj("Play").activeSelf);
		Assert.False(Obj("PlayNo").activeSelf);
		Assert.Equal("Normal", Text("DiffText"));
		Assert.False(Get<AudioSource>("CameraMenu").mute);
		Assert.Equal("ZGUITextures/GUIFxOn", Image("FxButt"));
		// The animated figures are every Animator below objects whose names start with Group; none
		// idles at first, and all do after 2.6 s.
		Animator[] figures = Runtime.Objects.Where(o => o.name.StartsWith("Group")).SelectMany(g => g.GetComponentsInChildren<Animator>()).ToArray();
		Func<Animator, bool> idle = a => a.GetBool("IdleRegular") || a.GetBool("IdleSpellcast");
		Assert.Equal(12, figures.Length);
		Assert.DoesNotContain(figures, a => idle(a));
		Do("wait 2.6");
		Assert.All(figures, a => Assert.True(idle(a)));
	}

	[Fact]
	public void NavigatesBetweenTheContainers()
	{
		Menu();
		Do("press Start");
		Assert.True(Shown("MainContainer"));
		Assert.False(Shown("StartContainer"));
		Do("press PlayMenu");
		Assert.True(Shown("PlayContainer") && !Shown("MainContainer") && !Shown("CameraIntro"));
		Do("press BackPlay", "press Options");
		Assert.True(Shown("OptionContainer") && !Shown("MainContainer"));
		Do("press BackOption", "press Credits");
		// Credits open over the main container and keep the intro camera.
		Assert.True(Shown("CreditsContainer") && Shown("MainContainer") && Shown("CameraIntro"));
		Do("press CloseCredits");
		Assert.False(Shown("CreditsContainer"));

		// A saved game makes PlayMenu ask first; New clears the save and opens the play screen.
		PlayerPrefs.SetString("GameStatus", "saved");
		Do("press PlayMenu");
		Assert.True(Shown("Popup"));
		Assert.False(Shown("PlayContainer"));
		Do("press New");
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
		Assert.True(Shown("PlayContainer") && !Shown("Popup"));

		Do("press BackPlay", "press Quit");
		Assert.True(Runtime.Quitting);
	}

	[Fact]
	public void ChoosesArmyArenaAndSide()
	{
		Menu();
		Do("press Start", "press PlayMenu", "press RaceRight");
		Assert.Equal("Skeletons", Text("RaceNameButton"));
		// The chosen army's group stands at PointSelected's x, while the Orc group waits at x 1000
		// or beyond.
		Assert.Equal(Obj("PointSelected").transform.position.x, Obj("GroupSkull").transform.position.x);
		Assert.True(Obj("GroupOrc").transform.position.x >= 1000);
		// Right steps through Skeletons, two more, Dwarves, then Ogres; left goes back one.
		Do("press RaceRight", "press RaceRight");
		Assert.Equal("Dwarves", Text("RaceNameButton"));
		Do("press RaceRight");
		Assert.Equal("Ogres", Text("RaceNameButton"));
		Do("press RaceLeft");
		Assert.Equal("Dwarves", Text("RaceNameButton"));
		Assert.Equal(Obj("PointSelected").transform.position.x, Obj("GroupDwarf").transform.position.x);

		Do("press WorldRight");
		Assert.Equal("ZGUITextures/Graveyard", Image("ArenaImage"));
		Do("press WorldRight");
		Assert.Equal("ZGUITextures/Dungeon", Image("ArenaImage"));

		Do("press ColorNameButton");
		Assert.Equal("Black side", Text("ColorNameButton"));
		Do("press ColorNameButton");
		Assert.Equal("White side", Text("ColorNameButton"));
	}

	[Fact]
	public void OptionsToggleSoundAndKeepDifficultyWithinItsLabels()
	{
		Menu();
		Do("press Start", "press Options", "press SoundButt", "press FxButt");
		Assert.Equal("ZGUITextures/GUISoundOff", Image("SoundButt"));
		Assert.True(Get<AudioSource>("CameraMenu").mute);
		Assert.Equal("ZGUITextures/GUIFxOff", Image("FxButt"));
		// FX reads 1 once effects are off.
		Assert.Equal(1, PlayerPrefs.GetInt("FX"));
		// From Normal two steps reach Nightmare; Diff stays 5 on a third step and stops at 1 on
		// the way down.
		Do("press DiffPlus", "press DiffPlus");
		Assert.Equal("Nightmare", Text("DiffText"));
		Do("press DiffPlus");
		Assert.Equal(5, PlayerPrefs.GetInt("Diff"));
		Do("press DiffMinus", "press DiffMinus", "press DiffMinus", "press DiffMinus", "press DiffMinus");
		Assert.Equal("Very easy", Text("DiffText"));
		Assert.Equal(1, PlayerPrefs.GetInt("Diff"));
		Do("press SoundButt");
		Assert.False(Get<AudioSource>("CameraMenu").mute);
	}

	[Fact]
	public void PlaySpendsALifeThatComesBackWithinTheHour()
	{
		Menu();
		Do("press Start", "press PlayMenu", "press Play", "wait 11.2", "press Back", "press Menu", "press Start");
		Assert.Equal("menu", Runtime.SceneName);
		Assert.Equal("2 lives remaining", Text("LifeText"));
		// A spent life starts an hour's countdown, allowing up to ten seconds already gone.
		Assert.Matches("^Next life in: (60:00|59:5[0-9])$", Text("LifeTextTime"));
		Assert.True(Shown("Video"));

		// Moving the last-life time 3601 s into the past, in the format yyyyMMddHHmmss, refills
		// the lives within 1.1 s.
		PlayerPrefs.SetString("LastTimeZ", string.Format("{0:yyyyMMddHHmmss}", DateTime.Now.AddSeconds(-3601)));
		Do("wait 1.1");
		Assert.Equal(3, PlayerPrefs.GetInt("Life"));
		Assert.Equal("3 lives remaining", Text("LifeText"));
	}

	[Fact]
	public void WithNoLifeLeftPlayCannotBePressed()
	{
		Menu();
		PlayerPrefs.SetInt("Life", 0);
		Do("wait 1.1", "press Start", "press PlayMenu");
		Assert.Equal("no life remaining", Text("LifeText"));
		Assert.True(Shown("PlayNo") && !Shown("Play"));
		// Host.Run answers with an error instead of an empty string when the button is not active.
		Assert.Equal("No active button Play", Host.Run("press Play"));
		// PlayNo leaves the scene at menu.
		Do("press PlayNo");
		Assert.Equal("menu", Runtime.SceneName);
	}

	[Fact]
	public void VideoGivesALifeOnlyWhenTheAdIsFinished()
	{
		Menu();
		PlayerPrefs.SetInt("Life", 1);
		// Menu set the ad to fail, so the first Video gives nothing; a finished ad adds one life.
		Do("wait 1.1", "press Video");
		Assert.Equal(1, PlayerPrefs.GetInt("Life"));
		Advertisement.Answer = ShowResult.Finished;
		Do("press Video");
		Assert.Equal(2, PlayerPrefs.GetInt("Life"));
	}

	[Fact]
	public void PlayStoresTheChoicesAndLoadsTheArena()
	{
		Menu();
		// Skeletons store S, the Graveyard arena stores level 1 and its scene name, and Black is
		// -1.
		Do("press Start", "press PlayMenu", "press RaceRight", "press WorldRight", "press ColorNameButton", "press Play");
		Assert.Equal("gameGraveyard", Runtime.SceneName);
		Assert.Equal(1, PlayerPrefs.GetInt("WhichLevel"));
		Assert.Equal(-1, PlayerPrefs.GetInt("SideSelected"));
		Assert.Equal("S", PlayerPrefs.GetString("ArmySelected"));
		Assert.Equal("gameGraveyard", PlayerPrefs.GetString("World"));
	}

	[Fact]
	public void DwarfDemoShowsItsLabels()
	{
		Menu();
		Runtime.LoadLevel("dwarfDemo");
		// One frame runs the demo's OnGUI, whose labels are collected in order.
		Runtime.Frame();
		Assert.Equal(new[] { "DWARF PACK Demo", "Use WASD to Run and Turn", "Press CTRL to Jump", "Press SPACE to Diven" }, Runtime.Labels);
	}
}
