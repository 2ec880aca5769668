/*
 * Shared steps for the tests, which run one at a time because all of them share the static Runtime
 * and PlayerPrefs. Menu resets that state, registers the scenes, loads the menu and runs its first
 * frame. Do passes each command to Host.Run and fails on any non-empty reply.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// The menu as the example starts it, and the player's commands.
static class Play
{
	public static void Menu()
	{
		PlayerPrefs.DeleteAll();
		MasterAudio.Played.Clear();
		Advertisement.Answer = ShowResult.Failed;
		Runtime.Quitting = false;
		Scenes.Register();
		Runtime.LoadLevel("menu");
		Runtime.Frame();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Assert.Equal("", Host.Run(command));
	}

	// A game saved with this side, turn and position, resumed from the menu after its intro.
	public static void Resume(int side, int turn, string position)
	{
		Menu();
		// Status fields: side, turn, two squares (a1 here), turn again, then the position.
		PlayerPrefs.SetString("GameStatus", side + "$" + turn + "$a1$a1$" + turn + "$" + position);
		PlayerPrefs.SetString("World", "gameDungeon");
		PlayerPrefs.SetInt("SideSelected", side);
		PlayerPrefs.SetString("ArmySelected", "O");
		PlayerPrefs.SetInt("WhichLevel", 1);
		Do("press Start", "press PlayMenu", "press Resume", "wait 12.6");
	}

	/// <summary>
	/// Obj also finds inactive objects and throws when none has the name, while Shown counts only
	/// objects that are active up their whole hierarchy.
	/// </summary>
	public static GameObject Obj(string name) { return Runtime.Objects.First(o => o.name == name); }
	public static T Get<T>(string name) where T : Component { return Obj(name).GetComponent<T>(); }
	public static bool Shown(string name) { return GameObject.Find(name) != null; }
	public static string Text(string name) { return Get<Text>(name).text; }
	public static string Image(string name) { return Get<RawImage>(name).texture.name; }
	public static C4 Rules { get { return Get<C4>("GameController"); } }
	public static string Message { get { return Shown("Message") ? Text("MessageText") : null; } }
}
