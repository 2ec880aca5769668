// The host's part of Unity: the scenes as Unity's scene files would hold them, and the assets of
// the Resources folder, all blank placeholders where art would be.
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes and the Resources assets in code, naming every object so that Host's press and
/// click commands can find it with GameObject.Find.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Texture names under the ZGUITextures/ prefix; Register turns each into a Texture asset named
	/// by its full path, which is what Host's show prints for a RawImage.
	/// </summary>
	public static readonly string[] Textures = { "Dungeon", "Graveyard", "GUI0Lives", "GUI1Lives", "GUI2Lives", "GUI3Lives", "GUISoundOn", "GUISoundOff", "GUIFxOn", "GUIFxOff" };
	/// <summary>
	/// Piece names that end each prefab path; Knight is the only one whose first letter isn't its
	/// chess letter, so Host.Symbol treats it separately.
	/// </summary>
	static readonly string[] PieceNames = { "Pawn", "King", "Knight", "Rook", "Bishop", "Queen" };

	/// <summary>
	/// Fills Runtime.Scenes with a builder for each scene name and adds the assets; Program calls
	/// it before the first LoadLevel, so the textures that Image loads are added before any scene
	/// is built.
	/// </summary>
	public static void Register()
	{
		Runtime.Scenes["menu"] = Menu;
		Runtime.Scenes["gameDungeon"] = Game;
		// gameDungeon and gameGraveyard share one builder and get identical objects.
		Runtime.Scenes["gameGraveyard"] = Game;
		Runtime.Scenes["dwarfDemo"] = DwarfDemo;
		foreach (string t in Textures) Runtime.AddAsset("ZGUITextures/" + t, new Texture { name = "ZGUITextures/" + t });
		// A piece: the figure with its animator, and the 2D symbol of the minimap carrying its path.
		foreach (string army in new[] { "U", "O", "S", "D" })
			foreach (string colour in new[] { "W", "B" })
				foreach (string piece in PieceNames) {
					// Four armies, two colours and six pieces give 48 prefabs; in a path such as
					// "SB/Pawn" the army is at index 0, W or B at index 1 and the piece name
					// starts at index 3.
					string path = army + colour + "/" + piece;
					GameObject root = Make(piece);
					root.AddComponent<ControllerAnimator>();
					Make("3DPiece", root).AddComponent<Animator>();
					GameObject symbols = Make("2DSymbols", root);
					symbols.tag = "2DSymbol";
					// The symbol's only child is named by the path itself; Host.Symbol reads the
					// first child of 2DSymbols and takes the colour from index 1 and the letter
					// from index 3, so "UW/Rook" shows as R and "DB/Queen" as q.
					Make(path, symbols);
					// The root, with its 3DPiece and 2DSymbols children, is stored as an asset
					// under its path.
					Runtime.AddAsset(path, root);
				}
	}

	/// <summary>
	/// Sets the position before parenting, so x, y and z are world coordinates; a null parent
	/// leaves the object at the root, where Host's show starts its tree.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, z);
		if (parent != null) o.transform.parent = parent.transform;
		return o;
	}

	/// <summary>
	/// Host's press calls the given action through onClick, and a null action makes the press do
	/// nothing.
	/// </summary>
	static GameObject Press(string name, GameObject parent, Action onClick)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<Button>().onClick = onClick;
		return o;
	}

	static GameObject Label(string name, GameObject parent, string text)
	{
		GameObject o = Make(name, parent);
		o.AddComponent<Text>().text = text;
		return o;
	}

	/// <summary>
	/// Adds a RawImage to an existing object, loading the texture under the same ZGUITextures/ path
	/// Register used, and returns the object so it can follow Press or Make.
	/// </summary>
	static GameObject Image(GameObject o, string texture)
	{
		o.AddComponent<RawImage>().texture = Resources.Load<Texture>("ZGUITextures/" + texture);
		return o;
	}

	/// <summary>
	/// audio adds an AudioSource; only the first camera of each scene gets one.
	/// </summary>
	static void Camera(string name, bool audio, float x, float y, float z)
	{
		GameObject cam = Make(name, null, x, y, z);
		cam.AddComponent<Camera>();
		if (audio) cam.AddComponent<AudioSource>();
	}

	/// <summary>
	/// The menu scene: one controller holding the menu scripts, two cameras, four figure groups and
	/// a container for each menu page.
	/// </summary>
	static void Menu()
	{
		GameObject controller = Make("MenuController");
		controller.AddComponent<PPref>();
		MainGUIScript gui = controller.AddComponent<MainGUIScript>();
		controller.AddComponent<MenuAnimator>();
		Camera("CameraMenu", true, 0, 2, -10);
		Camera("CameraIntro", false, 0, 4, -12);
		Make("PointSelected");
		string[] groups = { "GroupOrc", "GroupSkull", "GroupUndead", "GroupDwarf" };
		for (int i = 0; i < groups.Length; i++) {
			// Only the first group, GroupOrc, starts at x 0; the other three start 1000 units away
			// along x.
			GameObject group = Make(groups[i], null, i == 0 ? 0 : 1000);
			for (int f = 0; f < 3; f++) {
				// Substring(5) drops the "Group" prefix, so the figures are named Orc0, Orc1, Orc2
				// and so on, at x -1, 0 and 1 beside their group.
				GameObject figure = Make(groups[i].Substring(5) + f, group, f - 1 + (i == 0 ? 0 : 1000));
				figure.AddComponent<ControllerAnimator>();
				figure.AddComponent<Animator>();
			}
		}

		// Each container holds the buttons of one menu page; Host's show lists a container only
		// while it is active and holds a Text, RawImage or Button.
		Press("Start", Make("StartContainer"), gui.StartMenu);
		GameObject main = Make("MainContainer");
		Press("PlayMenu", main, gui.StartPlay);
		Press("Options", main, gui.StartOption);
		Press("Credits", main, gui.StartCredits);
		Press("Quit", main, gui.QuitGame);

		GameObject play = Make("PlayContainer");
		Press("RaceLeft", play, () => gui.RaceSkip("left"));
		Label("RaceNameButton", play, "Ogres");
		Press("RaceRight", play, () => gui.RaceSkip("right"));
		Press("WorldLeft", play, () => gui.WorldSkip("left"));
		Image(Make("ArenaImage", play), "Dungeon");
		Press("WorldRight", play, () => gui.WorldSkip("right"));
		// The label also carries a Button, so show lists it as a button with its text, and
		// pressing it swaps the side.
		Label("ColorNameButton", play, "White side").AddComponent<Button>().onClick = gui.SwapSide;
		Press("Play", play, gui.LoadGameScene);
		Press("PlayNo", play, null);
		Press("BackPlay", play, gui.ExitPlay);

		GameObject options = Make("OptionContainer");
		Image(Press("SoundButt", options, gui.MusicPressed), "GUISoundOn");
		Image(Press("FxButt", options, gui.FXPressed), "GUIFxOn");
		Press("DiffMinus", options, () => gui.DiffPressed("meno"));
		Label("DiffText", options, "");
		Press("DiffPlus", options, () => gui.DiffPressed("piu"));
		Press("BackOption", options, gui.ExitOption);

		GameObject credits = Make("CreditsContainer");
		Label("CreditsText", credits, "A 3D chess game");
		Press("CloseCredits", credits, gui.ClickCredits);

		GameObject popup = Make("Popup");
		Label("PopupText", popup, "A saved game is waiting");
		Press("New", popup, gui.ProgressNew);
		Press("Resume", popup, gui.ProgressResume);

		Label("LifeText", null, "");
		Label("LifeTextTime", null, "");
		Image(Make("LifeImage"), "GUI3Lives");
		Press("Video", null, gui.VideoAds);
		Label("Loading", null, "Loading...");
	}

	/// <summary>
	/// The match scene: one GameController carries the rules, engine link, input, camera and GUI
	/// components, and the rest are cameras, camera targets, particle holders and GUI buttons.
	/// </summary>
	static void Game()
	{
		GameObject controller = Make("GameController");
		controller.AddComponent<PPref>();
		controller.AddComponent<Functions>();
		controller.AddComponent<C4>();
		controller.AddComponent<RensaviaScriptObject>();
		controller.AddComponent<InputController>();
		controller.AddComponent<InitializeWorld>();
		controller.AddComponent<CameraMove>();
		SceneGUIScript gui = controller.AddComponent<SceneGUIScript>();
		controller.AddComponent<MovePieces>();
		controller.AddComponent<PiecesMovement>();

		Camera("Camera3D", true, 4.5f, 10, -6);
		Camera("Camera2D", false, 4.5f, 20, 8.3f);
		// Turning Camera2D 90 degrees about x makes it look straight down on the board from height
		// 20.
		GameObject.Find("Camera2D").transform.rotation = Quaternion.Euler(new Vector3(90, 0, 0));
		// The viewport starts 72% across and 55% up the screen and is 29% wide and 44% high,
		// placing the minimap in the upper right.
		GameObject.Find("Camera2D").camera.rect = new Rect(0.72f, 0.55f, 0.29f, 0.44f);
		Make("PosCameraAtt", null, 4.5f, 6, 8);
		Make("WhiteLookAt", null, 4.5f, 0, 8.3f);
		Make("WhitePosCam", null, 4.5f, 10, -6);
		Make("BlackLookAt", null, 4.5f, 0, 8.3f);
		Make("BlackPosCam", null, 4.5f, 10, 22.6f);
		Make("PathWhite").AddComponent<CameraPathAnimator>().enabled = false;
		Make("PathBlack").AddComponent<CameraPathAnimator>().enabled = false;
		// Host's click needs a Collider on the named square; this is the one square built with the
		// scene.
		Make("OriginSquare00").AddComponent<Collider>();
		// The particle holders start 100 units below the board.
		foreach (string particles in new[] { "PPromotion", "PMovements", "PDie", "PAttack", "PSelected" })
			Make(particles, null, 0, -100, 0);

		Label("Loading", null, "Loading...");
		Press("Zoom", null, gui.LensPressed);
		Press("Replay", null, gui.ReplayPressed);
		Press("Back", null, gui.ExitPressed);
		Press("CloseMap", null, gui.CloseMap);
		Press("ExitCinematic", null, gui.ExitCinematicPressed);
		GameObject popup = Make("PopUp");
		Label("MessageText", Make("Message", popup), "");
		Label("Warning", popup, "Leave the match?");
		Press("Menu", popup, gui.MenuPressed);
		Press("Surrender", popup, gui.SurrenderPressed);
		Press("Cancel", popup, gui.CancelPressed);
		Press("CloseMessage", popup, gui.CancelPressed);

		// The lightball starts at height 3 with its parent field set to 1, the same number that
		// ends the waypoints' tag.
		Make("Lightball", null, 0, 3, 0).AddComponent<AnimatedLightball>().parent = 1;
		// The four waypoints at height 3 trace a 2 by 2 square in order, in x and z: i 0 at (0,0),
		// 1 at (2,0), 2 at (2,2) and 3 at (0,2).
		for (int i = 0; i < 4; i++)
			Make("Waypoint" + i, null, i == 1 || i == 2 ? 2 : 0, 3, i >= 2 ? 2 : 0).tag = "DestinationsLightball1";
	}

	/// <summary>
	/// The animation demo: one Dwarf with its Animator and ControllerAnimator, and a DemoGUI object
	/// carrying the UI component.
	/// </summary>
	static void DwarfDemo()
	{
		GameObject dwarf = Make("Dwarf");
		dwarf.AddComponent<Animator>();
		dwarf.AddComponent<ControllerAnimator>();
		Make("DemoGUI").AddComponent<AnimatorController_UI>();
	}
}
