using UnityEngine;

public class InputController : MonoBehaviour {

	public string NameClicked;
	
	public GameObject Camera3D;
	private RaycastHit Hit;
	
	public int InputDevice;
	
	void Awake() {
		
		Camera3D = GameObject.Find("Camera3D");
	}
	
	
	void Start () {

		// Only the mouse path is implemented in DoRaycast.
		InputDevice = 1; 	/* 0 - WebCam, 1 - Mouse */
	}
	
	
	
	
	
	
	
	
	/* Recupera il nome dello square dove è avvenuto il click */
	public bool GetClick() {
		// On a hit, NameClicked holds the object name, which equals the square name for board
		// squares.
		if (DoRaycast()) { 
			NameClicked = Hit.transform.name;
			return true;
			
		}
		return false;
	}
	
	
	/* Raycast that detect square clicked */
	public  bool DoRaycast () {
					
	    Vector3 MousePosition;

		if (Input.GetMouseButtonDown(0)) {
			MousePosition = Input.mousePosition;
		} else {
			return false;
		}
		
		// Hits within 1000 units only; a click on empty space returns false.
		return Physics.Raycast(Camera3D.camera.ScreenPointToRay(MousePosition), out Hit, 1000);
	}
}
