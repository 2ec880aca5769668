/*
 * Tests the C4 rules engine by building boards and then checking legal moves, captured squares,
 * check, mate, stalemate and FEN output. A board comes either from a position string, where each
 * semicolon-ended entry gives colour, piece letter and square, or from coordinate moves replayed
 * from the start position.
 */
using UnityEngine;
using Xunit;

// The rules through C4, as the scripts ask them, on the Rensavia board.
public class RulesTests
{
	/// <summary>
	/// Side 1 is white to move and -1 is black, as the tests below use it.
	/// </summary>
	static C4 Position(string position, int side)
	{
		C4 rules = new GameObject("Rules").AddComponent<C4>();
		rules.c0_position = position;
		rules.c0_sidemoves = side;
		return rules;
	}

	static C4 Played(params string[] moves)
	{
		C4 rules = Position("", 1);
		rules.c0_set_start_position("");
		// Each move string such as "e2e4" is split into a from-square and a to-square, and the
		// side to move is flipped here after each one.
		foreach (string m in moves) {
			rules.c0_move_to(m.Substring(0, 2), m.Substring(2, 2));
			rules.c0_sidemoves = -rules.c0_sidemoves;
		}
		return rules;
	}

	[Fact]
	public void CastlingNeedsRightsEmptySquaresAndNoAttackedSquare()
	{
		C4 rules = Position("wKe1;wRh1;wRa1;wNb1;bKe8;", 1);
		Assert.True(rules.c0_D_can_be_moved("e1", "g1"));
		// Queenside castling fails because the knight on b1 stands between king and rook.
		Assert.False(rules.c0_D_can_be_moved("e1", "c1"));
		// The rook on f8 attacks f1, a square the king crosses.
		Assert.False(Position("wKe1;wRh1;bKe8;bRf8;", 1).c0_D_can_be_moved("e1", "g1"));
		Assert.False(Position("wKe1;wRh1;bKa8;bRe5;", 1).c0_D_can_be_moved("e1", "g1"));

		rules.c0_move_to("e1", "g1");
		// The king and rook that moved appear at the end of the position string, after the pieces
		// that did not move.
		Assert.Equal("wRa1;wNb1;wRf1;wKg1;bKe8;", rules.c0_position);

		// Moving the rook or king away and back must still cost the castling right.
		foreach (string piece in new[] { "h1", "e1" }) {
			rules = Position("wKe1;wRh1;bKe8;", 1);
			rules.c0_move_to(piece, piece.Substring(0, 1) + "2");
			rules.c0_move_to(piece.Substring(0, 1) + "2", piece);
			Assert.False(rules.c0_D_can_be_moved("e1", "g1"));
		}
	}

	[Fact]
	public void EnPassantOnlyRightAfterTheTwoSquareMove()
	{
		C4 rules = Played("e2e4", "a7a6", "e4e5", "d7d5");
		Assert.True(rules.c0_D_can_be_moved("e5", "d6"));
		rules.c0_move_to("e5", "d6");
		Assert.Equal("", rules.c0_D_what_at("d5"));
		Assert.Equal("wp", rules.c0_D_what_at("d6"));
		Assert.False(Played("e2e4", "a7a6", "e4e5", "d7d5", "h2h3", "h7h6").c0_D_can_be_moved("e5", "d6"));
	}

	[Fact]
	public void PawnOnTheLastRankBecomesThePieceChosen()
	{
		C4 rules = Position("wpa7;wKe1;bKh1;", 1);
		rules.c0_become = "Q";
		rules.c0_move_to("a7", "a8");
		Assert.Equal("wQ", rules.c0_D_what_at("a8"));
	}

	[Fact]
	public void PinnedPieceCannotMove()
	{
		C4 rules = Position("wKe1;wBe2;bRe8;bKa8;", 1);
		Assert.False(rules.c0_D_can_be_moved("e2", "d3"));
		Assert.DoesNotContain("e2", rules.c0_get_next_moves());
	}

	[Fact]
	public void CheckmateAndStalemateAreToldApart()
	{
		C4 rules = Played("f2f3", "e7e5", "g2g4", "d8h4");
		Assert.True(rules.c0_D_is_check_to_king("w"));
		Assert.True(rules.c0_D_is_mate_to_king("w"));
		Assert.False(rules.c0_D_is_pate_to_king("w"));
		Assert.False(rules.c0_D_is_mate_to_king("b"));

		// The queen on b6 covers a7, b7 and b8 without checking a8, so black has no move.
		rules = Position("bKa8;wQb6;wKe1;", -1);
		Assert.True(rules.c0_D_is_pate_to_king("b"));
		Assert.False(rules.c0_D_is_mate_to_king("b"));
		Assert.False(rules.c0_D_is_check_to_king("b"));
	}

	[Fact]
	public void FenAndMovesOfTheStart()
	{
		C4 rules = Played();
		Assert.Equal("rnbqkbnr/pppppppp/8/8/8/8/PPPPPPPP/RNBQKBNR w KQkq - 0 1", rules.c0_get_FEN());
		// The list ends in a comma, so splitting gives one empty item more than the 20 moves.
		Assert.Equal(20, rules.c0_get_next_moves().Split(',').Length - 1);
		Assert.EndsWith(",", rules.c0_get_next_moves());
		Assert.Equal("rnbqkbnr/pppppppp/8/8/4P3/8/PPPP1PPP/RNBQKBNR b KQkq e3 0 1", Played("e2e4").c0_get_FEN());
	}
}
