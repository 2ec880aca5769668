/*
 * Drives the main menu. Start caches scene objects and textures, then leaves only the intro
 * container visible. Public button handlers then switch between the intro, main, play, options and
 * credits containers. The race, world and side chosen here are held in RaceIndex, WorldIndex and
 * SelectedSide, and LoadGameScene writes them through the PPref component when a match starts. A
 * once-per-second coroutine re-runs CountLife to redraw the lives, and Update shows the countdown
 * to the next life. Music, effects and difficulty are stored in PPref and redrawn by UpdateOption
 * after each change, and a finished video ad adds a life.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class MainGUIScript : MonoBehaviour {

	/// <summary>
	/// Index shared by the parallel arrays RaceLong and RaceShort, so index 0 is both Ogres and O.
	/// </summary>
	public int RaceIndex;
	/// <summary>
	/// Index shared by World and Textu, so the scene name and the preview image stay matched.
	/// </summary>
	public int WorldIndex;
	/// <summary>
	/// 1 for the white side and -1 for the black side; SwapSide flips the sign.
	/// </summary>
	public int SelectedSide;

	/// <summary>
	/// Set true only when Advertisement.isSupported in Start; otherwise it keeps its default false
	/// and ShowVideoButton never activates the button.
	/// </summary>
	public bool CanPlayVideoAds;

	private string[] RaceShort;
	private string[] RaceLong;
	private string[] World;
	private Texture[] Textu;
	private Texture[] LifeNumber;
	private Texture TMusicOn;
	private Texture TMusicOff;
	private Texture TFXOn;
	private Texture TFXOff;
	private RawImage[] ButtMusic;
	private RawImage[] ButtFX;
	private Text[] RaceName;
	private Text[] SideName;
	private RawImage[] RI;
	private PPref PP;
	private Transform PointOrc;
	private Transform PointDwarves;
	private Transform PointSkeletons;
	private Transform PointUndead;
	private Transform PointSelected;
	private Camera CameraMenu;
	private GameObject MeIntro;
	private GameObject MeMain;
	private GameObject MePlay;
	private GameObject MeCredits;
	private GameObject MePopup;
	private GameObject CameraIntro;
	private GameObject Loading;
	private GameObject OptionContainer;
	private Text LifeText;
	private Text LifeTextTime;
	private Text TextDiff;
	private GameObject LifeTextTimeGO;
	private GameObject ButVideo;
	private RawImage[] LifeImage;
	/// <summary>
	/// Difficulty level from 1 to 5, read from PPref in Start and in DiffPressed.
	/// </summary>
	private int NowDiff;
	private GameObject ButtPlay;
	private GameObject ButtPlayFake;

	// Use this for initialization
	void Start () {

		// Init variable
		RaceIndex = 0;
		WorldIndex = 0;
		SelectedSide = 1;
		RaceLong    = new string[4] {"Ogres", "Skeletons", "Undeads", "Dwarves"};
		RaceShort   = new string[4] {"O", "S", "U", "D"};
		World       = new string[2] {"gameDungeon", "gameGraveyard"};
		Textu       = new Texture[2] {Resources.Load ("ZGUITextures/Dungeon") as Texture,
									  Resources.Load ("ZGUITextures/Graveyard") as Texture};
		LifeNumber  = new Texture[4] {Resources.Load ("ZGUITextures/GUI0Lives") as Texture,
									  Resources.Load ("ZGUITextures/GUI1Lives") as Texture,
									  Resources.Load ("ZGUITextures/GUI2Lives") as Texture,
									  Resources.Load ("ZGUITextures/GUI3Lives") as Texture};
		
		// Every lookup below uses GameObject.Find, which only finds active objects, so these
		// lookups must all run before the containers are hidden further down.
		CameraMenu = GameObject.Find ("CameraMenu").GetComponent<Camera>();
		ButtMusic  = GameObject.Find ("SoundButt").GetComponentsInChildren<RawImage>();
		ButtFX     = GameObject.Find ("FxButt").GetComponentsInChildren<RawImage>();
		TMusicOn   = Resources.Load ("ZGUITextures/GUISoundOn") as Texture; 
		TMusicOff  = Resources.Load ("ZGUITextures/GUISoundOff") as Texture; 
		TFXOn      = Resources.Load ("ZGUITextures/GUIFxOn") as Texture; 
		TFXOff     = Resources.Load ("ZGUITextures/GUIFxOff") as Texture; 
		PP         = GetComponent<PPref>();
		RaceName   = GameObject.Find ("RaceNameButton").GetComponentsInChildren<Text>();
		SideName   = GameObject.Find ("ColorNameButton").GetComponentsInChildren<Text>();
		RI         = GameObject.Find ("ArenaImage").GetComponentsInChildren<RawImage>();
			
		PointOrc       = GameObject.Find ("GroupOrc").transform;
		PointDwarves   = GameObject.Find ("GroupDwarf").transform;
		PointSkeletons = GameObject.Find ("GroupSkull").transform;
		PointUndead    = GameObject.Find ("GroupUndead").transform;
		PointSelected  = GameObject.Find ("PointSelected").transform;

		MeIntro     = GameObject.Find ("StartContainer");
		MeMain      = GameObject.Find ("MainContainer");
		MePlay      = GameObject.Find ("PlayContainer");
		MeCredits   = GameObject.Find ("CreditsContainer");
		MePopup     = GameObject.Find ("Popup");
		CameraIntro = GameObject.Find ("CameraIntro");

		OptionContainer = GameObject.Find ("OptionContainer");

		ButVideo = GameObject.Find("Video");
		Loading = GameObject.Find ("Loading");

		LifeText =  GameObject.Find ("LifeText").GetComponent<Text>();
		LifeTextTime =  GameObject.Find ("LifeTextTime").GetComponent<Text>();
		LifeTextTimeGO =  GameObject.Find ("LifeTextTime");

		LifeImage = GameObject.Find ("LifeImage").GetComponentsInChildren<RawImage>();

		ButtPlay = GameObject.Find ("Play");
		ButtPlayFake = GameObject.Find ("PlayNo");

		TextDiff = GameObject.Find ("DiffText").GetComponent<Text>();
		// Must be read before UpdateOption, which picks the difficulty label from NowDiff.
		NowDiff = PP.GetDiff();
		// Update scene
		UpdateOption();

		// Only the intro container stays visible. This comes after every Find because hidden
		// objects can no longer be found by name.
		MeMain.SetActive(false);
		MePlay.SetActive(false);
		MeCredits.SetActive(false);
		MePopup.SetActive(false);

		Loading.SetActive(false);
		OptionContainer.SetActive(false);

		if (Advertisement.isSupported) {
			Advertisement.allowPrecache = true;
			Advertisement.Initialize ("UNITY_ADS_GAME_ID", false);
			CanPlayVideoAds = true;
		}

		// Starts the once-per-second refresh. CountLife is also called right away so the lives are
		// shown before the first tick.
		StartCoroutine(RefreshLife ());

		CountLife();
	}

	// Show video ads button
	public void ShowVideoButton () {
		if (CanPlayVideoAds) {
			ButVideo.SetActive(true);
		}
	}
	
	// Count life and remove video ads button
	public void CountLife () {
		// Each branch handles one stored count from 0 to 3, and any other value leaves the display
		// as it was. LifeNumber is indexed by the count, so 2 lives shows LifeNumber[2].
		if (PP.GetLife() == 3 ) {
			// At full lives no ad is offered and no countdown is shown.
			ButVideo.SetActive(false);
			ButtPlayFake.SetActive(false);
			ButtPlay.SetActive(true);
			LifeTextTimeGO.SetActive (false);
			LifeText.text = "3 lives remaining";
			LifeImage[0].texture = LifeNumber[3];
		}
		if (PP.GetLife() == 2 ) {
			ShowVideoButton();
			ButtPlayFake.SetActive(false);
			ButtPlay.SetActive(true);
			LifeTextTimeGO.SetActive (true);
			LifeText.text = "2 lives remaining";
			LifeImage[0].texture = LifeNumber[2];
		}
		if (PP.GetLife() == 1 ) {
			ShowVideoButton();
			ButtPlayFake.SetActive(false);
			ButtPlay.SetActive(true);
			LifeTextTimeGO.SetActive (true);
			LifeText.text = "1 life remaining";
			LifeImage[0].texture = LifeNumber[1];
		}
		if (PP.GetLife() == 0 ) {
			ShowVideoButton();
			// With no lives, Play is hidden and PlayNo is shown in its place.
			ButtPlayFake.SetActive(true);
			ButtPlay.SetActive(false);
			LifeTextTimeGO.SetActive (true);
			LifeText.text = "no life remaining";
			LifeImage[0].texture = LifeNumber[0];
		}
	}

	// Update GUI
	void Update () {
		// The countdown text is rewritten only while lives are below the maximum.
		if (PP.MaxLife > PP.NowLife) {
			// Get next live
			int MinTemp = PP.TimeToRestore/60;
			int MinRem = PP.TimeToRestore - MinTemp*60;
			string MinText = string.Empty;

			if (MinTemp >= 10) {
				MinText = MinTemp.ToString();
			} else {
				MinText = "0"+MinTemp;
			}

			if (MinRem >= 10) {
				MinText = MinText + ":" + MinRem;
			} else {
				MinText = MinText + ":0" + MinRem;
			}
			
			LifeTextTime.text = "Next life in: " + MinText;
		}
	}

	// Count life
	IEnumerator RefreshLife () {
		// Waits one second, refreshes the life display, then starts a fresh copy of itself, so
		// this repeats for as long as the object's coroutines run.
		yield return new WaitForSeconds (1);
		CountLife ();
		StartCoroutine(RefreshLife());
	}

	// Scroll race arrows
	public void RaceSkip (string ss) {
		
		// Right from the last race wraps to 0, and left from 0 wraps to the last, so with four
		// races 3 goes to 0 and 0 goes to 3. Any other string leaves the index alone but still
		// refreshes the label and army.
		if (ss == "right") {
			if (RaceIndex < RaceLong.Length -1) {
				RaceIndex++;
			} else {
				RaceIndex = 0;
			}
		}
		if (ss == "left") {
			if (RaceIndex > 0) {
				RaceIndex--;
			} else {
				RaceIndex = RaceLong.Length -1;
			}
		}
		RaceName[0].text = RaceLong[RaceIndex];
		// RaceShort supplies the one-letter code that ChangeArmyPos matches on; for example, index
		// 1 gives Skeletons and S.
		ChangeArmyPos(RaceShort[RaceIndex]);
	}

	// Scroll world arrows
	public void WorldSkip (string ss) {
		
		if (ss == "right") {
			if (WorldIndex < World.Length -1) {
				WorldIndex++;
			} else {
				WorldIndex = 0;
			}
		}
		if (ss == "left") {
			if (WorldIndex > 0) {
				WorldIndex--;
			} else {
				WorldIndex = World.Length -1;;
			}
		}
		
		// Textu shares WorldIndex with World, so the preview matches the scene later loaded.
		RI[0].texture = Textu[WorldIndex];
	}

	// Remove army from preview swapping race image
	void ChangeArmyPos(string s) {
		// Basic moving (menu)
		PointOrc.position       = PointOrc.position       + new Vector3(1000, 0, 0);
		PointDwarves.position   = PointDwarves.position   + new Vector3(1000, 0, 0);
		PointSkeletons.position = PointSkeletons.position + new Vector3(1000, 0, 0);
		PointUndead.position    = PointUndead.position    + new Vector3(1000, 0, 0);
		// We back selected army
		if (s == "O") {
			PointOrc.position  = new Vector3(PointSelected.position.x,  PointOrc.position.y, PointOrc.position.z);
		} 
		if (s == "D") {
			PointDwarves.position  = new Vector3(PointSelected.position.x,  PointDwarves.position.y, PointDwarves.position.z);
		}
		if (s == "S") {
			PointSkeletons.position  = new Vector3(PointSelected.position.x,  PointSkeletons.position.y, PointSkeletons.position.z);
		}
		if (s == "U") {
			PointUndead.position  = new Vector3(PointSelected.position.x,  PointUndead.position.y, PointUndead.position.z);
		}
	}

	// Swap side white/black
	public void SwapSide () {
		// Multiplying by -1 toggles between 1 and -1, so two presses return to the starting white
		// side.
		SelectedSide = SelectedSide * -1;
		if (SelectedSide == -1) {
			SideName[0].text = "Black side";
		} else {
			SideName[0].text = "White side";
		}
	}

	// Switch main menu from intro
	public void StartMenu () {
		MeMain.SetActive(true);
		MeIntro.SetActive(false);
		MeCredits.SetActive(false);
		MePopup.SetActive(false);
	}

	// Switch play menu from main
	public void StartPlay () {
		// An empty status opens the play menu directly. Otherwise the popup is shown and the other
		// containers stay as they are.
		if (PP.GetStatus() == string.Empty) {
			MeMain.SetActive(false);
			MePlay.SetActive(true);
			CameraIntro.SetActive(false);
			MeCredits.SetActive(false);
			MePopup.SetActive(false);
		} else {
			// Popup active for dangerous
			MePopup.SetActive(true);
		}
	}

	// Switch options menu from main
	public void StartOption () {
		OptionContainer.SetActive(true);
		MeMain.SetActive(false);
		MeCredits.SetActive(false);
	}
	// Switch main menu from options
	public void ExitOption () {
		OptionContainer.SetActive(false);
		MeMain.SetActive(true);
		MeCredits.SetActive(false);
	}

	// Delete progress section
	public void ProgressNew () {
		// Clearing the status first makes the following StartPlay take the direct path to the play
		// menu.
		PP.SetStatus(string.Empty);
		StartPlay();
	}

	// Resume progress section
	public void ProgressResume () {
		Loading.SetActive(true);
		// Loads the scene name that LoadGameScene stored with SetWorld.
		Application.LoadLevel (PP.GetWorld());
	}

	// Switch main menu from play
	public void ExitPlay () {
		MeMain.SetActive(true);
		MePlay.SetActive(false);
		CameraIntro.SetActive(true);
		MeCredits.SetActive(false);
		MePopup.SetActive(false);
	}
	
	// Switch credits menu from main
	public void StartCredits () {
		MeCredits.SetActive(true);
		MePopup.SetActive(false);
	}
	
	// Switch main menu from credit
	public void ClickCredits () {
		MeCredits.SetActive(false);
		MePopup.SetActive(false);
	}

	// Start game
	public void LoadGameScene () {
		// A life is spent and its removal time is recorded through PPref before the match data is
		// saved and the scene loads.
		PP.RemLife();
		PP.TimeRemovedLife();
		PP.SetGame(1, SelectedSide, RaceShort[RaceIndex]);
		PP.SetWorld(World[WorldIndex]);

		Loading.SetActive(true);
		Application.LoadLevel(World[WorldIndex]);
	}

	// Video Ads
	public void VideoAds () {
		ShowOptions options = new ShowOptions();
		options.pause = true;
		// The callback compares the result's name with Finished, so only a fully watched ad adds a
		// life. Other results are only logged.
		options.resultCallback = delegate(ShowResult result)
		{
			string ResultVideo = result.ToString();

			if (ResultVideo == "Finished") {
				PP.AddLife();
			}

			Debug.Log(ResultVideo);
		};
		
		Advertisement.Show(null, options);
	}

	// Quit the game
	public void QuitGame () {
		Application.Quit();
	}

	// Update option scene
	public void UpdateOption () {
		// Music
		if (PP.GetMusic() == 0) {
			ButtMusic[0].texture = TMusicOn;
			CameraMenu.GetComponent<AudioSource>().mute = false;
		} else {
			ButtMusic[0].texture = TMusicOff;
			CameraMenu.GetComponent<AudioSource>().mute = true;
		}
		
		// FX
		if (PP.GetFX() == 0) {
			ButtFX[0].texture = TFXOn;
		} else {
			ButtFX[0].texture = TFXOff;
		}

		// Difficulty
		if (NowDiff == 1) {
			TextDiff.text = "Very easy";
		}

		if (NowDiff == 2) {
			TextDiff.text = "Easy";
		}

		if (NowDiff == 3) {
			TextDiff.text = "Normal";
		}
		
		if (NowDiff == 4) {
			TextDiff.text = "Hard";
		}

		if (NowDiff == 5) {
			TextDiff.text = "Nightmare";
		}

	}

	// Music pressed
	public void MusicPressed () {
		// The toggle goes through PPref, and then UpdateOption redraws from the stored values.
		PP.SetMusic();
		UpdateOption();
	}

	// SX pressed
	public void FXPressed () {
		PP.SetFX();
		UpdateOption();
	}

	// Difficulty pressed
	public void DiffPressed (string s) {
		// Starts from the stored level. For example, a stored 3 with piu gives 4, while a stored 5
		// with piu stays 5 and is saved unchanged.
		NowDiff = PP.GetDiff();
		// "meno" lowers and "piu" raises the stored value, within 1 to 5.
		if ((NowDiff > 1) && (s == "meno")) {
			NowDiff--;
		}
		if ((NowDiff < 5) && (s == "piu")) {
			NowDiff++;
		}
		PP.SetDiff (NowDiff);
		UpdateOption();
	}
}
