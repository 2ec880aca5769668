/*
 * Runs the in-match interface. Awake caches buttons, popups, the minimap camera and PPref, then
 * hides most of them. Each public method puts the buttons and popup children into one fixed
 * layout: standard, map open, message popup, exit popup or cinematic. The minimap switches between
 * a small corner viewport and a large centred one. Leaving loads the menu scene, either directly
 * or after resetting PPref and clearing its status.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneGUIScript : MonoBehaviour {

	private GameObject ExitButt;
	private GameObject ReplayButt;
	private GameObject ZoomButt;
	private GameObject MapClose;

	private GameObject PopUp;
	private GameObject Message;
	private GameObject Warning;
	private GameObject Cancel;
	private GameObject Menu;
	private GameObject Surrender;
	private GameObject CloseMessage;
	private GameObject ExitCinematicButt;

	private GameObject Loading;

	private Text[] MessageName;

	private PPref PP;

	/// <summary>
	/// When true, Exit skips the confirmation popup and surrenders straight away.
	/// </summary>
	public bool EndGame;

	private Rect MapSmall;
	private Rect MapBig;
	private Camera Minimap;

	private CameraMove CamMove;

	void Awake () {
		EndGame = false;
		PP = GetComponent<PPref>();

		// Viewport rects are screen fractions from 0 to 1: the small map sits in the top-right
		// corner, and the big one covers most of the screen.
		MapSmall = new Rect (0.72f,0.55f,0.29f,0.44f);
		MapBig = new Rect (0.1f,0.05f,0.8f,0.9f);
		Minimap = GameObject.Find ("Camera2D").GetComponent<Camera>();

		Loading = GameObject.Find ("Loading");

		ZoomButt = GameObject.Find ("Zoom");
		ReplayButt = GameObject.Find ("Replay");
		ExitButt = GameObject.Find ("Back");
		MapClose = GameObject.Find ("CloseMap");

		PopUp = GameObject.Find ("PopUp");

		CamMove = GetComponent<CameraMove>();

		Message = GameObject.Find ("Message");
		MessageName = Message.GetComponentsInChildren<Text>();

		Warning = GameObject.Find ("Warning");
		Menu = GameObject.Find ("Menu");
		Surrender = GameObject.Find ("Surrender");
		Cancel = GameObject.Find ("Cancel");
		CloseMessage = GameObject.Find ("CloseMessage");

		ExitCinematicButt = GameObject.Find ("ExitCinematic");
		// Hidden only after its Find, since GameObject.Find skips inactive objects.
		ExitCinematicButt.SetActive(false);

		// During replay it's actived
		ReplayButt.SetActive(false);
		Loading.SetActive(false);

		AllDisabled();
	}
	
	// All disabled
	public void AllDisabled () {
		ZoomButt.SetActive(false);
		ExitButt.SetActive(false);
		PopUp.SetActive(false);
		MapClose.SetActive(false);
		CloseMessage.SetActive (false);
	}

	// Just activate standard button
	public void StandardButtons () {
		ZoomButt.SetActive(true);
		ExitButt.SetActive(true);
		PopUp.SetActive(false);
		MapClose.SetActive(false);
		CloseMessage.SetActive (false);
	}

	// Popup with message
	public void PopUpMessage (string s) {
		// Shows the popup's message child with the given text and a close button, hiding the exit
		// choices and the zoom and exit buttons.
		ZoomButt.SetActive(false);
		ExitButt.SetActive(false);
		PopUp.SetActive(true);
		Message.SetActive(true);
		Warning.SetActive(false);
		Cancel.SetActive(false);
		Menu.SetActive(false);
		Surrender.SetActive(false);
		CloseMessage.SetActive(true);
		MessageName[0].text = s;
	}

	// Popup with exit message
	public void PopUpExit () {
		// Shows the popup's warning with Cancel, Menu and Surrender, and hides the message and its
		// close button.
		ZoomButt.SetActive(false);
		ExitButt.SetActive(false);
		PopUp.SetActive(true);
		Message.SetActive(false);
		Warning.SetActive(true);
		Cancel.SetActive(true);
		Menu.SetActive(true);
		Surrender.SetActive(true);
		CloseMessage.SetActive(false);
	}

	// Exit pressed
	public void ExitPressed () {
		if (EndGame) {
			SurrenderPressed();
		} else {
			PopUpExit();
		}
	}

	// Replay pressed
	public void ReplayPressed () {

	}

	// Enter Cinematic
	public void EnterCinematic () {
		ExitCinematicButt.SetActive(true);
		ZoomButt.SetActive(false);
		ExitButt.SetActive(false);
	}

	// Exit Cinematic pressed
	public void ExitCinematicPressed () {
		CamMove.IstantReturnCamera();
	}

	// Exit Cinematic
	public void ExitCinematic () {
		ExitCinematicButt.SetActive(false);
		ZoomButt.SetActive(true);
		ExitButt.SetActive(true);
	}

	// Open map
	public void LensPressed () {
		// Opening the map hides every other control, leaving only the close button over the
		// enlarged minimap.
		AllDisabled();
		MapClose.SetActive(true);
		Minimap.rect = MapBig;
	}

	// Close map
	public void CloseMap () {
		StandardButtons();
		Minimap.rect = MapSmall;
	}

	// Go to main menu
	public void MenuPressed () {
		CamMove.Camera2D.camera.enabled = false;
		Loading.SetActive(true);
		Application.LoadLevel ("menu");
	}

	// Surrender
	public void SurrenderPressed () {
		// Clearing the status makes the menu's StartPlay open the play menu directly instead of
		// showing its popup.
		PP.Reset();
		PP.SetStatus(string.Empty);
		CamMove.Camera2D.camera.enabled = false;
		Loading.SetActive(true);
		Application.LoadLevel ("menu");
	}

	// Cancel press
	public void CancelPressed () {
		StandardButtons();
	}

}
