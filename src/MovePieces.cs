/*
 * Runs the turn loop while no piece is animating. Update reads clicks for the side to move (both
 * sides locally, only the player's side against the AI) or plays the AI reply waiting in Answer. A
 * first click selects a piece and marks its legal targets. A second click on a target calls Move,
 * which flips the turn, animates the piece, triggers the capture camera, updates the engine and
 * saves the status.
 */
using UnityEngine;

public class MovePieces : MonoBehaviour 
{
	
	private InputController InputC;
	private InitializeWorld Ini;
	private C4 Ch;
	private PiecesMovement PMov;
	private PPref PP;
	private RensaviaScriptObject Vali;
	
	private CameraMove Cam;
	
		
	public string SquareOrigin, SquareDest;
	public string Answer;
	private GameObject PartSelected, PartPossible;
	
	public bool FXOn;
	
	public string LastMove;
	
	void Awake() {
	
		InputC = GetComponent<InputController>();
		Cam = GetComponent<CameraMove>();
		Ini = GetComponent<InitializeWorld>();
		Ch = GetComponent<C4>();
		PMov = GetComponent<PiecesMovement>();
		Vali = GetComponent<RensaviaScriptObject>();
		PP = GetComponent<PPref>();
		
		SquareOrigin = null;
		Answer = string.Empty;
		PartSelected = GameObject.Find("PPromotion");
		PartPossible = GameObject.Find("PMovements");
		
		
		if (PP.GetFX() == 0) {
			FXOn = true;
		} else {
			FXOn = false;
		}
		
	}
	
	
	void Start () {
		
	}
	
	
	void Update () 
	{	
		if (Ini.TypeOfGame == 0 && !PMov.IsMoving) {			
				GetPieceStart();
				if (SquareOrigin != null) GetPieceDest();
			
		}
		
		if (Ini.TypeOfGame == 1 && !PMov.IsMoving) {
			
			if (Ini.SelectedSide == Ini.MovingTurn) {
				/* MY TURN */
				GetPieceStart();
				if (SquareOrigin != null) GetPieceDest();
				
			} else {
				
				/* AI TURN | when Vali sends the answer */
				if (Answer.Length > 0) {
					// Answer carries the origin in characters 0–1 and the destination in 3–4;
					// character 2 is skipped.
					Move(Answer.Substring(0,2), Answer.Substring(3,2));
					Answer=string.Empty;
				}			
			}			
		}
	}
	
	
	private void GetPieceStart() {		
		if (InputC.GetClick()) {
			string name = InputC.NameClicked;
			if (Ch.c0_D_what_at(name).Length > 0) {
				// Engine piece codes start with "w" or "b", which are matched against MovingTurn 1
				// or -1, so only the side to move can be selected.
				if ((Ch.c0_D_what_at(name).Substring(0,1) == "w" && Ini.MovingTurn == 1) || 
					(Ch.c0_D_what_at(name).Substring(0,1) == "b" && Ini.MovingTurn == -1)) {
					
						SquareOrigin = name;	
						
						if (FXOn) MasterAudio.PlaySound(MasterAudio.SoundType.Select);
						HiglightPiece();
						HiglightMoves();
				}
			}
						
		}
	}
	private void HiglightPiece() {
		StopParticles();
		GameObject ins = Instantiate(PartSelected, Ini.SquareCoord(SquareOrigin), Quaternion.identity) as GameObject;
		ins.transform.tag="ToDestroy";
	}
	private void HiglightMoves() {
		string[] ListMoves = Ch.c0_get_next_moves().Split(',');
		
		GameObject ins;
		// The move list is comma-separated with its last element skipped, and each entry gives the
		// origin in characters 0–1 and the target in 2–3. With e2 selected, "e2e4" marks e4.
		for (int i=0; i<ListMoves.Length-1;i++) {
			if (ListMoves[i].Substring(0,2) == SquareOrigin) {
				
				ins = Instantiate(PartPossible, Ini.SquareCoord(ListMoves[i].Substring(2,2)), Quaternion.identity) as GameObject;
				ins.transform.tag="ToDestroy";
			}
		}
		
	}
	
	
	private void StopParticles() {
		
		GameObject[] PS = GameObject.FindGameObjectsWithTag("ToDestroy");
		
		for (int i=0; i<PS.Length; i++) {
			 Destroy(PS[i]);
		}
	}
	
	
	private void GetPieceDest() {
		if (InputC.GetClick()) {
			string name = InputC.NameClicked;
			// GetPieceStart runs first in the same frame and sees the same click, so without this
			// check a selection would be read as a move to its own square.
			if (InputC.NameClicked != SquareOrigin) {
				if (Ch.c0_D_can_be_moved(SquareOrigin, name)) {
						SquareDest = name;
						Move (SquareOrigin, SquareDest);					
						StopParticles();
						if (Ini.TypeOfGame  == 1) SendToAi();
				}
			}			
		}
	}
	
	public void Move(string start, string dest) {
		
		Ini.MovingTurn = Ini.MovingTurn * -1;
		
		PMov.SquareDest = dest;
		PMov.SquareOrigin = start;

		PMov.IsMoving = true;
		
		// This runs before c0_move_to changes the board, so an occupied destination still signals
		// a capture.
		if (Ch.c0_D_what_at(dest).Length > 0) {
			Cam.CameraPieceTarget = GameObject.Find("Piece" + start).transform;
			Cam.SetDist();
			Cam.AnimCapture = true;
		}
		
		PMov.Move();
		
		Ch.c0_move_to(start, dest);
		
		Ch.c0_sidemoves = -Ch.c0_sidemoves;
		
		LastMove = string.Empty;
		// MovingTurn already holds the side to move next, so a saved game resumes on the correct
		// turn.
		LastMove += Ini.SelectedSide + "$";
		LastMove += Ini.MovingTurn + "$";
		LastMove += dest + "$";
		LastMove += start + "$";
		LastMove += Ch.c0_sidemoves + "$";
		LastMove += Ch.c0_position;
	
		PP.SetStatus(LastMove);
		
	}
	
	public void SendToAi() {
		Vali.JSRequest(Ch.c0_get_FEN());
	}
		
	
}
