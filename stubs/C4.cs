// Stand-in for the chess-rules component the scripts call (its c0_ members). It keeps the position
// as the scripts read and assign it, entries like "wpe2;", and does every rule through Rensavia's Board.
using System;
using System.Linq;
using Rensavia.Chess.Model;

public class C4 : UnityEngine.MonoBehaviour
{
	public string c0_position = "";
	public int c0_side = 1;
	public int c0_sidemoves = 1;
	public string c0_become = "Q";
	public string c0_become_from_engine = "Q";

	// Castling rights (Board's bits) and en passant square left by c0_move_to.
	private int Castle = 15;
	private int EnPassant = -1;

	// The scripts pass an empty move list: the standard start.
	public void c0_set_start_position(string moves) {
		c0_position = string.Empty;
		for (int f = 0; f < 8; f++) {
			string file = "abcdefgh".Substring(f, 1);
			c0_position += "w" + "RNBQKBNR"[f] + file + "1;wp" + file + "2;bp" + file + "7;b" + "RNBQKBNR"[f] + file + "8;";
		}
		Castle = 15;
		EnPassant = -1;
	}

	public string c0_D_what_at(string square) {
		foreach (string entry in c0_position.Split(';'))
			if (entry.Length == 4 && entry.Substring(2) == square) return entry.Substring(0, 2);
		return string.Empty;
	}

	public bool c0_D_can_be_moved(string from, string to) {
		string piece = c0_D_what_at(from);
		return piece.Length > 0 && ToBoard(piece[0] == 'w' ? 1 : -1).LegalMoves().Any(m => m.ToString() == from + to);
	}

	public string c0_get_next_moves() {
		return string.Concat(ToBoard(c0_sidemoves).LegalMoves().Select(m => m + ","));
	}

	public void c0_move_to(string from, string to) {
		Board board = ToBoard(c0_D_what_at(from).StartsWith("b") ? -1 : 1);
		board.MakeMove(new Move(Board.Index(from), Board.Index(to), Board.Letters.IndexOf(c0_become) + 1));
		c0_position = string.Empty;
		for (int sq = 0; sq < 64; sq++) {
			int piece = board.Squares[sq], type = Math.Abs(piece);
			if (piece != 0) c0_position += (piece > 0 ? "w" : "b") + (type == Board.PAWN ? "p" : Board.Letters.Substring(type - 1, 1)) + Board.Name(sq) + ";";
		}
		Castle = board.Castle;
		EnPassant = board.EnPassant;
	}

	public string c0_get_FEN() {
		return Fen(c0_sidemoves);
	}

	public bool c0_D_is_check_to_king(string color) {
		int side = color == "w" ? 1 : -1;
		return ToBoard(side).InCheck(side);
	}

	public bool c0_D_is_mate_to_king(string color) {
		return ToBoard(color == "w" ? 1 : -1).Status() == GameStatus.Checkmate;
	}

	public bool c0_D_is_pate_to_king(string color) {
		return ToBoard(color == "w" ? 1 : -1).Status() == GameStatus.Stalemate;
	}

	private Board ToBoard(int side) {
		return new Board(Fen(side));
	}

	// A right stands while the king and that rook are on their home squares; the en passant square
	// only for the side that may take there.
	private string Fen(int side) {
		string placement = string.Empty, rights = string.Empty;
		for (int rank = 8; rank >= 1; rank--) {
			int empty = 0;
			for (int f = 0; f < 8; f++) {
				string piece = c0_D_what_at("abcdefgh".Substring(f, 1) + rank);
				if (piece.Length == 0) { empty++; continue; }
				if (empty > 0) placement += empty;
				empty = 0;
				placement += piece[0] == 'w' ? piece.Substring(1).ToUpper() : piece.Substring(1).ToLower();
			}
			if (empty > 0) placement += empty;
			if (rank > 1) placement += "/";
		}
		string[] rooks = { "wRh1", "wRa1", "bRh8", "bRa8" };
		for (int i = 0; i < 4; i++)
			if ((Castle >> i & 1) == 1 && c0_D_what_at(i < 2 ? "e1" : "e8") == (i < 2 ? "wK" : "bK") && c0_D_what_at(rooks[i].Substring(2)) == rooks[i].Substring(0, 2))
				rights += "KQkq"[i];
		string ep = EnPassant >= 0 && EnPassant / 8 == (side == 1 ? 5 : 2) ? Board.Name(EnPassant) : "-";
		return placement + " " + (side == 1 ? "w" : "b") + " " + (rights.Length > 0 ? rights : "-") + " " + ep + " 0 1";
	}
}
