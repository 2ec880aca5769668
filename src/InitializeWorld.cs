/*
 * Builds a chess scene. Awake gathers sibling components, creates empty containers, gives both
 * armies one random style letter and applies the saved difficulty and music settings. Start then
 * swaps in the player's saved army, lays out the 8x8 board from a template square and loads hidden
 * piece templates. It either starts a new game or restores the status string that MovePieces.Move
 * saves. DeployPieces clones templates onto their squares, and StartCameraMap keeps input locked
 * while the intro camera path plays.
 */
using UnityEngine;
using System.Collections;

public class InitializeWorld : MonoBehaviour {

	public int TypeOfGame; //1 - versus AI, 0 - multiplayer
	public int SelectedSide;
	public int MovingTurn;
	
	private Hashtable SquarePosition;
	
	/* Functions & Class */
	private Functions f;
	private C4 Ch;
	private ControllerAnimator Anim;
	private PPref PP;
	private MovePieces Mov;
	private PiecesMovement PMov;
	private SceneGUIScript GuiS;
	private CameraPathAnimator PathWhite, PathBlack;
	private Camera Camera2D;
	private GameObject Camera2DGO;
	private RensaviaScriptObject Vali;
	
	/* Position Origin Quad and Father */
	public Transform OriginQuadTR;
	public GameObject OriginQuadGO;
	
	/* Container */
	public GameObject SquareContainer;
	private GameObject WhiteArmyContainer;
	private GameObject BlackArmyContainer;
	private GameObject PiecesContainer;
		
	/* Parametri Pezzi */
	private string[] ListNamePieces;
	
	public string WArmy, BArmy;
	public string PiecesPosition;
	public float ScalaTessere = 1.85f;
	public float ScalaPezzi = 0.5f;
	public int WhichWorld;
	
	
	private float[] TimePathWhite;
	private float[] TimePathBlack;

	
	void Awake() {
		f = GetComponent<Functions>();
		GuiS = GetComponent<SceneGUIScript>();
		Ch = GetComponent<C4>();
		Mov = GetComponent<MovePieces>();
		PP = GetComponent<PPref>();
		PMov = GetComponent<PiecesMovement>();
		Vali = GetComponent<RensaviaScriptObject>();
		
		
		PathWhite = GameObject.Find ("PathWhite").GetComponent<CameraPathAnimator>();
		PathBlack = GameObject.Find ("PathBlack").GetComponent<CameraPathAnimator>();
		
		Camera2DGO = GameObject.Find("Camera2D");
		Camera2D = Camera2DGO.camera;
		
		OriginQuadGO = GameObject.Find("OriginSquare00");
		OriginQuadTR = OriginQuadGO.transform;
		

		SquareContainer = new GameObject("SquareContainer");
		
		WhiteArmyContainer = new GameObject("WhiteArmyContainer");
		BlackArmyContainer = new GameObject("BlackArmyContainer");
		PiecesContainer = new GameObject("PiecesContainer");
		
		
		ListNamePieces = new string[] {"Pawn", "King", "Knight", "Rook", "Bishop", "Queen"};
		
		
		/* Set il tempo di switch delle camere in base alla scena - 0: Regular, 1: Dungeon, 2:IceWorld */
		
		TimePathWhite = new float[] {11, 11, 4};
		// Each array has three entries, so WhichWorld must be 0, 1 or 2 when StartCameraMap reads
		// them.
		TimePathBlack = new float[] {14, 12.5f, 4f};
		
	
		ScalaTessere = 1.85f;
		ScalaPezzi = 0.5f;
		
		WhichWorld = PP.GetLevel();
		
		
		int RandomWorld = UnityEngine.Random.Range(0,3);
		if (RandomWorld < 0 || RandomWorld > 3) {
			RandomWorld = 3;
		}
		
		if (RandomWorld == 0) {
			WArmy = "U";
			BArmy = "U";
		}
		if (RandomWorld == 1) {
			WArmy = "O";
			BArmy = "O";
		}
		if (RandomWorld == 2) {
			WArmy = "S";
			BArmy = "S";
		}
		if (RandomWorld == 3) {
			WArmy = "D";
			BArmy = "D";
		}
		
		Vali.Deep = PP.GetDiff();
		
		if (PP.GetMusic() == 1) {
			Camera cam = GameObject.Find("Camera3D").GetComponent<Camera>();
			cam.GetComponent<AudioSource>().mute = true;
		}
		
	}
	
	void DrawSquares() {
		
		SquarePosition = new Hashtable();
		
		GameObject instObj;
		for (int i=1; i<9; i++) 
			for (int j=1; j<9; j++) {
			
			// Column j steps along x by the template's x scale, and rank i steps along z by its z
			// scale times ScalaTessere. Square j=1, i=1 therefore sits one step from the template
			// on each axis, not on it.
			instObj = Instantiate(OriginQuadGO, new Vector3(OriginQuadTR.position.x + OriginQuadTR.localScale.x * j, 
															OriginQuadTR.position.y, 
															OriginQuadTR.position.z + OriginQuadTR.localScale.z * i * ScalaTessere), 
															OriginQuadTR.rotation) as GameObject;
			
			instObj.transform.parent = SquareContainer.transform;			

			// Names run from "a1" to "h8": IntToLetter(1) is "a", so j=1, i=1 gives "a1". Clicks
			// report these names, and SquareCoord looks them up.
			instObj.transform.name = f.IntToLetter(j) + i.ToString();
			
			
			/* Aggiungo su Hashtabel le coordinate dei riquadri */
			SquarePosition.Add(instObj.transform.name, instObj.transform.position.x + ";" + instObj.transform.position.y + ";" + instObj.transform.position.z);

			}

		// Later calls still use the template, so DrawSquares can run only once per scene.
		Destroy (OriginQuadGO);
	}
	
	void LoadArmyPieces() {
	
		GameObject instObj;
		Vector3 vectHide = new Vector3(1000,1000,1000);

		
		// World structured: 0-Underworld, 1-Olympus, 2-Safari, 3-Dungeon
		
		for (int i=0; i<6; i++) {
			// For army letter "U" this loads "UW/Pawn" and names the copy "WPawn", parked far out
			// of view. DeployPieces finds the templates by these names.
			instObj = Instantiate(Resources.Load<GameObject>(WArmy+"W/" + ListNamePieces[i])) as GameObject;
			instObj.transform.position = vectHide;
			instObj.transform.parent = WhiteArmyContainer.transform;
			instObj.transform.name = "W" + ListNamePieces[i];
			
			instObj = Instantiate(Resources.Load<GameObject>(BArmy+"B/" + ListNamePieces[i])) as GameObject;
			instObj.transform.position = vectHide;
			instObj.transform.parent = BlackArmyContainer.transform;
			instObj.transform.name = "B" + ListNamePieces[i];
			
			
		}	
	}
	
	void DeployPieces() {
		
		GameObject instObj;
		
		string[] split = PiecesPosition.Split(';');
		string name;
		
		for (int i=0; i< split.Length-1; i++) {
			// Each entry is a colour letter, a piece letter and a square, and the last split
			// element is skipped. For "wRa1" the name is "W" + "Rook" = "WRook", which is cloned
			// at SquareCoord("a1") and renamed "Piecea1", the name MovePieces looks up for the
			// capture camera.
			name = split[i].Substring(0,1).ToUpper() + f.NotationToName(split[i].Substring(1,1));
			instObj = Instantiate(GameObject.Find(name), SquareCoord(split[i].Substring(2, 2)), Quaternion.identity) as GameObject;
			instObj.transform.name = "Piece" + split[i].Substring(2, 2);
			instObj.transform.parent = PiecesContainer.transform;
			
			instObj.transform.localScale = new Vector3(instObj.transform.localScale.x *ScalaPezzi, instObj.transform.localScale.y *ScalaPezzi, instObj.transform.localScale.z *ScalaPezzi);

			Anim= instObj.transform.GetComponent<ControllerAnimator>();
			Anim.Idle = true;
			Anim.PlayAnimation();
		}
		
		
	}
	
	public Vector3 SquareCoord(string s) {
		
		string el = SquarePosition[s].ToString();
		string[] e = el.Split(';');
		
		// Parses the "x;y;z" string that DrawSquares stored and lifts the point 0.1 above the
		// square. An unknown name makes the Hashtable return null, so ToString throws.
		return new Vector3(float.Parse(e[0]), float.Parse(e[1]), float.Parse(e[2])) + new Vector3(0, 0.1f, 0);
	}
	
	
	void Start() {
		SelectedSide = PP.GetSide();
		
		if (SelectedSide == 1) {
			WArmy = PP.GetArmy();
		} else {
			BArmy = PP.GetArmy();
		}
		
		TypeOfGame = 1;
		
		DrawSquares();
		LoadArmyPieces();		
		
		string status = PP.GetStatus();
		
		// On a new game white moves first; when the player is black, the AI is asked at once for
		// white's opening move.
		if (status == string.Empty) {
		
		Ch.c0_set_start_position(string.Empty);
		MovingTurn = 1;
		Ch.c0_side = 1;
		Ch.c0_sidemoves = 1;
		
		bool PlayLocked = true;
		
		// IsMoving blocks input in MovePieces until StartCameraMap clears it after the intro path.
		PMov.IsMoving = true;
		
		Camera2D.enabled = false;
		
		if (PlayLocked && SelectedSide == -1) {
			if (TypeOfGame == 1) Mov.SendToAi();
			PathBlack.enabled = true;
		}
		if (PlayLocked && SelectedSide == 1) {
			if (TypeOfGame == 1) {
			}
			PathWhite.enabled = true;
		}
		
		
		PiecesPosition = Ch.c0_position;

		
		} else {
			// Carico valori dallo status salvato in PP
			string[] split = status.Split('$');
			
			// The fields follow the layout side$turn$dest$start$sidemoves$position that
			// MovePieces.Move writes; fields 2 and 3, the last move's squares, are not read here.
			SelectedSide = int.Parse(split[0]);
			MovingTurn  = int.Parse(split[1]);
			Ch.c0_sidemoves  = int.Parse(split[4]);
			Ch.c0_position  = split[5];
			Ch.c0_side = 1;
			
			// A game saved on the AI's turn asks it again, as a new game does for black.
			if (TypeOfGame == 1 && MovingTurn != SelectedSide) Mov.SendToAi();
			
			PMov.IsMoving = true;
			Camera2D.enabled = false;
			
			if (SelectedSide == -1) {
				PathBlack.enabled = true;
			} else {
				PathWhite.enabled = true;
			}
			
			PiecesPosition = Ch.c0_position;
			
		}

		
		DeployPieces();
		
		if (SelectedSide == -1) ReOrientMinimap();

		
		StartCoroutine(StartCameraMap()); 
		
		/* Reset promote piece */
		Ch.c0_become_from_engine = "Q";
		// Each scene load sets the promotion choice back to queen for both engine and player.
		Ch.c0_become = "Q";
	
	}
	
	void ReOrientMinimap() {
		
		// Gives the minimap camera a top-down view with a 180-degree yaw and rolls every
		// "2DSymbol" object 180 degrees, so both turn together for the black side.
		Quaternion GenLocRot = Quaternion.Euler(new Vector3(90, 180, 0 ));	
		Camera2DGO.transform.rotation = GenLocRot;		
		
		GenLocRot = Quaternion.Euler(new Vector3(0, 0, 180));
		GameObject[] SymbolNext = GameObject.FindGameObjectsWithTag("2DSymbol");
		for (int i=0; i<SymbolNext.Length; i++) {
			SymbolNext[i].transform.rotation = GenLocRot;	
		}
		
		
		
	}
	
	IEnumerator StartCameraMap() {
		float Time;
		if (SelectedSide == 1)  {
			// For example, white in world 0 waits 11 s and black in world 1 waits 12.5 s before
			// the minimap and buttons appear and input unlocks.
			Time = TimePathWhite[WhichWorld];
		} else {
			Time = TimePathBlack[WhichWorld];
		}
	
		yield return new WaitForSeconds (Time);
		Camera2D.enabled = true;
		
		GuiS.StandardButtons();
		
		PMov.IsMoving = false;
	
	}
	
	
}
