/*
 * Plays out one chess move in the scene from SquareOrigin to SquareDest, finding piece objects by
 * the name "Piece" plus their square. Move sets AnimWalk so Update calls Walk each frame; a plain
 * move walks onto the square, while a capture stops short and chains the Attack, Die and FinalWalk
 * coroutines before walking on. A castling king then has its rook moved by SummonRook.
 * EndAnimations promotes a pawn if needed, renames the mover to its new square and asks Ch for
 * check, mate and stalemate.
 */
using UnityEngine;
using System.Collections;

public class PiecesMovement : MonoBehaviour {

	private C4 Ch; //Chess Engine

	/* For Helpers & Stuffs */
	private InitializeWorld Ini;
	private ControllerAnimator Anim;
	private ControllerAnimator AnimPieceDie;
	private Functions f;
	private CameraMove Cam;
	private SceneGUIScript GuiGame;
	private PPref PP;
	private MovePieces MP;
	/* Helpers End */

	/* Variables Start */
	//Squares "a1" ~ "h8"
	public string SquareOrigin;
	public string SquareDest;

	/// <summary>
	/// Read as colour at index 0 ("w" or "b") and piece letter at index 1, with "p" for a pawn and
	/// "K" for a king.
	/// </summary>
	public string WhatAt;
	public GameObject MovingPieceGO;
	public Transform MovingPieceTR;
	public GameObject MovingPieceMeshGO;
	public Transform MovingPieceMeshTR;
	public GameObject CapturedPieceGO;
	private GameObject RookCastling;
	private string DestCastling;
	/// <summary>
	/// Distance to SquareDest at the previous Walk frame; set to 100 before each walk so the first
	/// frame's overshoot test cannot fire.
	/// </summary>
	public float Dist;
	public bool IsMoving;

	/* Animations bools */
	private bool AnimWalk;
	private bool AnimAttack;
	private bool AnimFinal;
	private bool AnimRotate;
	private bool AnimDie;

	private GameObject PartDie;
	private GameObject PartHit;
	private GameObject PartPro;


	void Awake() {
		Ch 	= GetComponent<C4>();
		Ini = GetComponent<InitializeWorld>();
		f   = GetComponent<Functions>();
		Cam = GetComponent<CameraMove>();
		GuiGame = GetComponent<SceneGUIScript>();
		PP = GetComponent<PPref>();
		MP = GetComponent<MovePieces>();

		PartDie = GameObject.Find ("PDie");
		PartHit = GameObject.Find ("PAttack");
		PartPro = GameObject.Find ("PSelected");
		
	}

	/// <summary>
	/// Ch must still hold the position before this move, since WhatAt comes from the origin square
	/// and GetObj treats any piece on SquareDest as a capture.
	/// </summary>
	public void Move() {
		DestCastling = string.Empty;
		WhatAt = Ch.c0_D_what_at(SquareOrigin);

		Dist = 100f;
		GetObj();
		AnimWalk = true;
		Anim.Run = true;
		Anim.PlayAnimation();
		if(MP.FXOn)
		MasterAudio.PlaySound (MasterAudio.SoundType.Walk);
	}

	/// <summary>
	/// Promote must run before ResetMovements, because SwapName renames the mover and Promote still
	/// looks the pawn up under its origin name.
	/// </summary>
	private void EndAnimations() {
		if(IsPromoting() == true) {
			Promote();
			ResetMovements();
		}
		else
			ResetMovements();
	}

	private void ResetMovements() {
				SwapName();
				AnimFinal = false;
				CapturedPieceGO = null;
				EndGameCondition();
				IsMoving = false;
				Cam.AnimCapture = false;
	}

	/// <summary>
	/// SelectedSide 1 is treated as the player having white: mate to white then loses and mate to
	/// black wins, the reverse for -1. Only a win calls PP.AddLife.
	/// </summary>
	public void EndGameCondition() {
		if(Ch.c0_D_is_check_to_king("w") == true) {
			GuiGame.PopUpMessage("White king is in check");
		}
		if(Ch.c0_D_is_check_to_king("b") == true) {
			GuiGame.PopUpMessage("Black king is in check");
		}
		if(Ch.c0_D_is_mate_to_king("w") == true) {
			GuiGame.EndGame = true;
			if(Ini.SelectedSide == 1) {
				GuiGame.PopUpMessage("Checkmate! You lose the match");
				
			}
			else {
				GuiGame.PopUpMessage("Checkmate! You win the match");
				PP.AddLife();
			}
		}
		if(Ch.c0_D_is_mate_to_king("b") == true ) {
			GuiGame.EndGame = true;
			if(Ini.SelectedSide == -1) {
				GuiGame.PopUpMessage("Checkmate! You lose the match");
			}
			else {
				GuiGame.PopUpMessage("Checkmate! You win the match");
				PP.AddLife();
			}
		}
		if(Ch.c0_D_is_pate_to_king("w") == true || Ch.c0_D_is_pate_to_king("b") == true ) {
			GuiGame.PopUpMessage("The Game ends in a draw");
			GuiGame.EndGame = true;
		}
	}

	/// <summary>
	/// CapturedPieceGO stays null unless Ch reports a piece on SquareDest or the en passant case
	/// applies.
	/// </summary>
	private void GetObj() {
		MovingPieceGO = GameObject.Find ("Piece" + SquareOrigin);
		MovingPieceTR = MovingPieceGO.transform;
		MovingPieceMeshGO = MovingPieceGO.transform.FindChild ("3DPiece").gameObject;
		MovingPieceMeshTR = MovingPieceMeshGO.transform;
		Anim = MovingPieceTR.GetComponent<ControllerAnimator>();
		if(Ch.c0_D_what_at(SquareDest).Length > 0) {
			CapturedPieceGO = GameObject.Find ("Piece" + SquareDest);
			AnimPieceDie = CapturedPieceGO.transform.GetComponent<ControllerAnimator>();
		}
		// A pawn that changes file onto an empty square takes en passant the pawn beside it.
		else if(WhatAt.Substring(1,1) == "p" && SquareOrigin.Substring(0,1) != SquareDest.Substring(0,1)) {
			CapturedPieceGO = GameObject.Find ("Piece" + SquareDest.Substring(0,1) + SquareOrigin.Substring(1,1));
			AnimPieceDie = CapturedPieceGO.transform.GetComponent<ControllerAnimator>();
		}
	}	

	private void Walk() {

		Vector3 directionWalk;
		Vector3 capturedPosition;
		float Distance;
		float WalkSpeed = 3f;
		if(AnimFinal) WalkSpeed = 1.3f;

		// The direction runs from origin square to destination square, not from the current
		// position, so the piece keeps to the straight line between the two square centres.
		directionWalk = Ini.SquareCoord(SquareDest) - Ini.SquareCoord(SquareOrigin);
		capturedPosition = Ini.SquareCoord(SquareDest);
		
		MovingPieceTR.position += (directionWalk.normalized * Time.deltaTime * WalkSpeed);
		MovingPieceMeshTR.LookAt(new Vector3(capturedPosition.x,MovingPieceMeshTR.position.y, capturedPosition.z));

		Distance = Vector3.Distance(MovingPieceTR.position, Ini.SquareCoord(SquareDest));
		// Arrival is within 0.1 units, or farther than last frame when a step jumped past. At 3
		// units per second and 60 frames a step is 0.05, so a piece 0.12 away lands at 0.07 and
		// stops. A destroyed captured piece compares equal to null in Unity, so the final walk
		// takes this branch.
		if(CapturedPieceGO == null) {
			if(Distance < 0.1f || Mathf.Abs(Dist) < Mathf.Abs(Distance)) {
				AnimWalk = false;
				Anim.Idle = true;
				Anim.PlayAnimation();
				MasterAudio.StopAllOfSound(MasterAudio.SoundType.Walk);
				if(IsCastling()) {
					AnimWalk = false;
					StartCoroutine(SummonRook());
				}
				else EndAnimations();
			}
			else
				Dist = Vector3.Distance(MovingPieceTR.position, Ini.SquareCoord(SquareDest));
		}
		else {
			// With a capture pending the mover halts 1.5 units short, and FinalWalk covers the
			// rest.
			if(Distance < 1.5f || Mathf.Abs(Dist) < Mathf.Abs(Distance)) {
				AnimWalk = false;
				Anim.Idle = true;
				Anim.PlayAnimation();
				MasterAudio.StopAllOfSound(MasterAudio.SoundType.Walk);
				StartCoroutine(Attack());
			}
			else
				Dist = Vector3.Distance(MovingPieceTR.position, Ini.SquareCoord(SquareDest));
		}

	}

	private void SwapName() {		
		MovingPieceTR.name = "Piece" + SquareDest;
	}

	void Update() {
		if(AnimWalk == true)
			Walk();
	}

	/// <summary>
	/// Capture timeline: after 0.3 s the attacker strikes; 0.3 s later the victim dies and hit
	/// particles appear; 1 s later the victim is destroyed and the mover walks on at 1.3 units per
	/// second.
	/// </summary>
	IEnumerator Attack() {
		yield return new WaitForSeconds(0.3f);
		Anim.Attack = true;
		Anim.PlayAnimation();
		if(MP.FXOn)
		MasterAudio.PlaySound (MasterAudio.SoundType.Hit);

		StartCoroutine(Die());
	}

	IEnumerator Die() {
		yield return new WaitForSeconds(0.3f);
		AnimPieceDie.Die = true;
		AnimPieceDie.PlayAnimation();
		if(MP.FXOn)
		MasterAudio.PlaySound (MasterAudio.SoundType.Die);

		Anim.Idle = true;
		Anim.PlayAnimation();
		StartCoroutine(FinalWalk());
		PlayParticles("attack",SquareDest);
	}



	IEnumerator FinalWalk() {
		yield return new WaitForSeconds(1f);
		Destroy (CapturedPieceGO);
		Dist = 100f;
		AnimWalk = true;
		Anim.Run = true;
		if(MP.FXOn)
		MasterAudio.PlaySound (MasterAudio.SoundType.Walk);
		Anim.PlayAnimation();
		AnimFinal = true;



		PlayParticles("die",SquareDest);
	}

	/// <summary>
	/// Spawns a copy of the chosen effect 0.3 units above the square, tagged "ToDestroy"; any other
	/// name spawns nothing.
	/// </summary>
	void PlayParticles(string wichP, string Where) {
		if(wichP == "attack") {
			GameObject add = Instantiate(PartHit, Ini.SquareCoord(Where) + new Vector3(0f,0.3f,0f), Quaternion.identity) as GameObject;	
			add.transform.tag = "ToDestroy";}
		if(wichP == "die") {
			GameObject add = Instantiate(PartDie, Ini.SquareCoord(Where) + new Vector3(0f,0.3f,0f), Quaternion.identity) as GameObject;	
			add.transform.tag = "ToDestroy";}
		if(wichP == "castling") {
			GameObject add = Instantiate(PartPro, Ini.SquareCoord(Where) + new Vector3(0f,0.3f,0f), Quaternion.identity) as GameObject;
			add.transform.tag = "ToDestroy";
		}
	}

	/// <summary>
	/// A king moving more than one file counts as castling; its destination square picks the rook
	/// object and the rook's new square.
	/// </summary>
	bool IsCastling() {
		if(WhatAt.Length > 0) {
			if(WhatAt.Substring(1,1) == "K") {
				if(Mathf.Abs(f.LetterToInt(SquareOrigin.Substring(0,1)) - f.LetterToInt(SquareDest.Substring(0,1))) > 1) {
					if(SquareDest == "c1") {
						RookCastling = GameObject.Find ("Piecea1");
						DestCastling = "d1";
					}
					if(SquareDest == "g1") {
						RookCastling = GameObject.Find ("Pieceh1");
						DestCastling = "f1";
					}
					if(SquareDest == "c8") {
						RookCastling = GameObject.Find ("Piecea8");
						DestCastling = "d8";
					}
					if(SquareDest == "g8") {
						RookCastling = GameObject.Find ("Pieceh8");
						DestCastling = "f8";
					}
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// The rook is placed at once, not walked, and renamed so later lookups by square find it;
	/// EndAnimations runs a second later.
	/// </summary>
	IEnumerator SummonRook() {
		
		RookCastling.transform.position = Ini.SquareCoord(DestCastling);
		RookCastling.transform.name = "Piece" + DestCastling;
		PlayParticles("castling",DestCastling);
		yield return new WaitForSeconds(1f);


		EndAnimations();
	}

	/// <summary>
	/// True for a black pawn reaching rank 1 or a white pawn reaching rank 8, such as a white pawn
	/// going to e8.
	/// </summary>
	bool IsPromoting() {
		if(WhatAt.Substring(1,1) == "p") {
			if(WhatAt.Substring(0,1) == "b" && SquareDest.Substring(1,1) == "1")
				return true;
			if(WhatAt.Substring(0,1) == "w" && SquareDest.Substring(1,1) == "8")
				return true;
		}
		return false;
	}

	/// <summary>
	/// Always makes a queen by cloning the scene object "WQueen" or "BQueen" onto SquareDest,
	/// scaled by Ini.ScalaPezzi and named for that square.
	/// </summary>
	void Promote() {
		GameObject PawnSelected, GOFound;
		string PawnToSearch = "Piece" + SquareOrigin;

		PawnSelected = GameObject.Find (PawnToSearch);		
		Destroy (PawnSelected);

		if(WhatAt.Substring(0,1) == "w") 
			GOFound = GameObject.Find ("WQueen");
		else
			GOFound = GameObject.Find ("BQueen");

		PawnSelected = Instantiate(GOFound,Ini.SquareCoord(SquareDest), Quaternion.identity) as GameObject;
		PawnSelected.transform.localScale = new Vector3(PawnSelected.transform.localScale.x*Ini.ScalaPezzi,
		                                                PawnSelected.transform.localScale.y*Ini.ScalaPezzi,
		                                                PawnSelected.transform.localScale.z*Ini.ScalaPezzi);
		PawnSelected.transform.name = "Piece" + SquareDest;
		
		if(Ini.SelectedSide == -1) {
			Quaternion Rotation = Quaternion.Euler(new Vector3(0f,0f,180f));
			GameObject Sym = PawnSelected.transform.FindChild("2DSymbols").gameObject;
			Sym.transform.rotation = Rotation;
		}

		
		PlayParticles("castling",SquareDest);
	}






}
