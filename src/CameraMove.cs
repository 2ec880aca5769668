/*
 * Stages the 3D camera's capture close-up and its return to the player's view. Start picks the
 * home position and look-at target by SelectedSide. While AnimCapture is set, Update aims the
 * camera at CameraPieceTarget from PosCameraAtt every frame. Once AnimCapture is cleared and
 * SetDist has armed CanMo, ReturnCamera restores the home view half a second later.
 * IstantReturnCamera restores it at once and also clears AnimCapture.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CameraMove : MonoBehaviour {

	/* GRAPHIC INTERFACE for transitions */
	private SceneGUIScript SceneGUI; 	
	
	public bool AnimCapture = false;
	public Transform CameraPieceTarget;
	private Transform CameraOrigTarget;
	private InitializeWorld Ini;
	
	private Transform Camera3DTR;
	private GameObject Camera3DGO;
	
	public GameObject Camera2D;	
	private Transform PosAtt;
	public Transform OrigCamera;
	
	private bool CanMo = false;
	private bool Countdown = false;
	private float timeCont = 0;

	// Use this for initialization
	void Start () {
	
		Ini = GetComponent<InitializeWorld>();
		SceneGUI = GetComponent<SceneGUIScript>();	
		
		Camera3DGO = GameObject.Find("Camera3D");
		Camera2D = GameObject.Find("Camera2D");
		PosAtt = GameObject.Find("PosCameraAtt").transform;
		
		Camera3DTR = Camera3DGO.transform;
		
		// SelectedSide 1 takes the white home markers; any other value takes the black ones.
		if (Ini.SelectedSide == 1) {
			CameraOrigTarget = GameObject.Find("WhiteLookAt").transform;
			OrigCamera = GameObject.Find ("WhitePosCam").transform;
		
		} else {
			CameraOrigTarget = GameObject.Find("BlackLookAt").transform;
			OrigCamera = GameObject.Find ("BlackPosCam").transform;
		}	
		
	}
	
	public void SetDist() {
		CanMo = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (AnimCapture) {
			LerpCamera();
		} else if (CanMo) {
			
			ReturnCamera();
		}
		
	}
	
	
	
	void LerpCamera() {
		
		SceneGUI.EnterCinematic();
		Camera2D.camera.enabled = false;
		
		Camera3DGO.transform.LookAt(CameraPieceTarget.position);
		Camera3DTR.position = PosAtt.position;
		
		// Shows the middle 70% of the screen height, starting 15% up, which leaves 15% bands above
		// and below while the 2D camera is off.
		Camera3DGO.camera.rect = new Rect (0,0.15f,1, 0.7f);			
	}
	
	
	public void ReturnCamera() {
		// Cleared here, not when the return lands, so Update starts one return and a new close-up
		// can set it again meanwhile.
		CanMo = false;
		StartCoroutine (ReturnAfterDelay ());
	}
	private IEnumerator ReturnAfterDelay() {
		yield return new WaitForSeconds (0.5f);
		SceneGUI.ExitCinematic();
		Camera3DTR.position = OrigCamera.position;

		Camera3DGO.transform.LookAt(CameraOrigTarget.position);
	
		Camera3DGO.camera.rect = new Rect (0,0,1,1);
		Camera2D.camera.enabled = true;
		
		// Only the delayed return resets the time scale; IstantReturnCamera leaves it as it is.
		Time.timeScale = 1;

	}
	
	public void IstantReturnCamera() {
		
		AnimCapture = false;
		SceneGUI.ExitCinematic();
		Camera3DTR.position = OrigCamera.position;

		Camera3DGO.transform.LookAt(CameraOrigTarget.position);
	
		Camera3DGO.camera.rect = new Rect (0,0,1,1);
		Camera2D.camera.enabled = true;
		
	}

}
