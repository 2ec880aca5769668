using UnityEngine;
using Rensavia.Chess.Engine;

/// <summary>
/// The game's link to its chess engine: a FEN request is searched at depth Deep on the next frame,
/// and the move goes to MovePieces.Answer as "e7-e5".
/// </summary>
public class RensaviaScriptObject : MonoBehaviour {

	public int Deep;
	private string Request;

	public void JSRequest(string fen) {
		Request = fen;
	}

	void Update () {
		if (Request == null) return;
		string best = Search.BestMove(Request, Deep);
		Request = null;
		if (best.Length > 0) GetComponent<MovePieces>().Answer = best.Substring(0,2) + "-" + best.Substring(2,2);
	}
}
