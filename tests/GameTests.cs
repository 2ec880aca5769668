/*
 * Plays whole games through the Play helpers, from the menu into the game scene, and checks
 * pieces, cameras, buttons, sounds and PlayerPrefs. A piece is the object named Piece plus its
 * square; its art is the name of the first child under its 2DSymbols child, such as SW/Pawn, and
 * Gap is its distance from the square's centre. Waits of 11 s or more after Play let the intro end
 * before clicks count.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
	static InitializeWorld World { get { return Get<InitializeWorld>("GameController"); } }
	static GameObject Piece(string square) { return GameObject.Find("Piece" + square); }
	static string Art(string square) { return Piece(square).transform.FindChild("2DSymbols").Cast<Transform>().First().name; }
	static float Gap(string piece, string square) { return Vector3.Distance(Piece(piece).transform.position, World.SquareCoord(square)); }

	/// <summary>
	/// Choices are presses made between PlayMenu and Play, such as RaceRight or ColorNameButton.
	/// </summary>
	static void NewGame(params string[] choices)
	{
		Menu();
		Do("press Start", "press PlayMenu");
		Do(choices);
		Do("press Play", "wait 0.1");
	}

	[Fact]
	public void SetsUpTheBoardAndUnlocksAfterTheIntro()
	{
		NewGame("press RaceRight");
		// Only children of SquareContainer with two-letter names, as e4, count as squares.
		Assert.Equal(64, Obj("SquareContainer").transform.Cast<Transform>().Count(s => s.name.Length == 2));
		Assert.Equal(32, Obj("PiecesContainer").transform.Cast<Transform>().Count());
		Assert.Equal(0, Gap("e2", "e2"));
		Assert.Equal("SW/Pawn", Art("e2"));
		Assert.Equal("SW/King", Art("e1"));
		// The Black army may be U, O or S, so only the pattern is checked.
		Assert.Matches("^[UOS]B/King$", Art("e8"));
		Do("click e2");
		Assert.Null(Get<MovePieces>("GameController").SquareOrigin);
		// The controls appear between 10.9 and 11.2 s after Play, and the click made at the start
		// selected nothing.
		Do("wait 10.8");
		Assert.False(Shown("Zoom") || Shown("Back") || Obj("Camera2D").camera.enabled);
		Do("wait 0.3");
		Assert.True(Shown("Zoom") && Shown("Back") && Obj("Camera2D").camera.enabled);
	}

	[Fact]
	public void AsBlackTheMapTurnsAndTheAiOpens()
	{
		NewGame("press ColorNameButton");
		// As Black, the map camera turns 180° about y and every 2D symbol 180° about z.
		Assert.Equal(new Vector3(90, 180, 0), Obj("Camera2D").transform.rotation.eulerAngles);
		Assert.All(GameObject.FindGameObjectsWithTag("2DSymbol"), s => Assert.Equal(new Vector3(0, 0, 180), s.transform.rotation.eulerAngles));
		// The AI, as White, has already chosen a move, with the origin at 0–2 and the target at
		// 3–5.
		string answer = Get<MovePieces>("GameController").Answer;
		Assert.True(Rules.c0_D_can_be_moved(answer.Substring(0, 2), answer.Substring(3, 2)));
		Do("wait 12.3");
		Assert.False(Shown("Zoom"));
		Do("wait 0.3", "wait 4");
		Assert.True(Gap(answer.Substring(3, 2), answer.Substring(3, 2)) < 0.2f);
		Assert.Equal(-1, World.MovingTurn);
	}

	[Fact]
	public void PlayerMovesAndTheAiReplies()
	{
		NewGame();
		Do("wait 11.1", "click e2");
		MovePieces moves = Get<MovePieces>("GameController");
		Assert.Equal("e2", moves.SquareOrigin);
		Assert.Equal(new[] { MasterAudio.SoundType.Select }, MasterAudio.Played);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("ToDestroy").Length);
		// An illegal target, then a Black pawn, leave White to move.
		Do("click e5", "click e7");
		Assert.Equal(1, World.MovingTurn);
		Do("click e4");
		// Saved when the move starts: side 1, turn -1, target e4, origin e2.
		Assert.StartsWith("1$-1$e4$e2$-1$", PlayerPrefs.GetString("GameStatus"));
		Assert.Contains("wpe4;", PlayerPrefs.GetString("GameStatus"));
		Do("wait 4");
		Assert.True(Gap("e4", "e4") < 0.2f);
		Assert.Equal(1, World.MovingTurn);
		Assert.StartsWith("1$1$", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void CaptureFightsInCloseUpAndTheViewComesBack()
	{
		Resume(1, 1, "wKa1;wRd1;bKh8;bpd5;");
		Do("click d1", "click d5", "wait 0.1");
		Assert.True(Shown("ExitCinematic"));
		Assert.Equal(0.7f, Obj("Camera3D").camera.rect.height);
		Do("wait 2.1");
		// Midway the rook is 1.3 to 1.5 from d5 with the pawn still there, and it keeps its d1
		// name past the Die sound.
		Assert.InRange(Gap("d1", "d5"), 1.3f, 1.5f);
		Assert.EndsWith("B/Pawn", Art("d5"));
		Do("wait 1.6");
		Assert.Contains(MasterAudio.SoundType.Die, MasterAudio.Played);
		Assert.Equal("OW/Rook", Art("d1"));
		Do("wait 3");
		// Afterwards only the rook is named Pieced5, on d5, and the full view returns.
		Assert.Single(Runtime.Objects, o => o.name == "Pieced5");
		Assert.True(Gap("d5", "d5") < 0.2f);
		Assert.False(Shown("ExitCinematic"));
		Assert.Equal(1, Obj("Camera3D").camera.rect.height);
		Assert.True(Shown("Zoom"));
	}

	[Fact]
	public void EnPassantTakesThePawnBeside()
	{
		// The capture on d6 works only if the AI's reply was d7-d5, beside the e5 pawn.
		Resume(1, -1, "wKa1;wBa2;wpe5;bKg8;bRh8;bBf8;bpg7;bph7;bpd7;");
		Do("wait 4", "click e5", "click d6", "wait 4");
		Assert.Null(Piece("d5"));
		Assert.Equal("OW/Pawn", Art("d6"));
	}

	[Fact]
	public void ExitCinematicReturnsTheViewAtOnce()
	{
		Resume(1, 1, "wKa1;wRd1;bKh8;bpd5;");
		Do("click d1", "click d5", "wait 0.5", "press ExitCinematic");
		Assert.False(Shown("ExitCinematic"));
		Assert.Equal(1, Obj("Camera3D").camera.rect.height);
		Assert.Equal(Obj("WhitePosCam").transform.position, Obj("Camera3D").transform.position);
	}

	[Fact]
	public void CastlingBringsTheRook()
	{
		Resume(1, 1, "wKe1;wRh1;bKa8;");
		// Within 2 s of castling the rook stands exactly on f1.
		Do("click e1", "click g1", "wait 2");
		Assert.Equal("OW/Rook", Art("f1"));
		Assert.Equal(0, Gap("f1", "f1"));
		Assert.Equal("OW/King", Art("g1"));
	}

	[Fact]
	public void PawnBecomesAQueenOfItsArmyAndChecks()
	{
		Resume(1, 1, "wKe1;wpa7;bKh8;");
		Do("click a7", "click a8", "wait 2");
		// The new queen takes the player's army, O from ArmySelected.
		Assert.Equal("OW/Queen", Art("a8"));
		Assert.Equal("Black king is in check", Message);
		Do("press CloseMessage");
		Assert.False(Shown("PopUp"));
	}

	[Fact]
	public void CheckmateWinsTheMatchAndALife()
	{
		Resume(1, 1, "wKg1;wRa1;bKh8;bpg7;bph7;");
		PlayerPrefs.SetInt("Life", 2);
		// The mate raises Life from 2 to 3; Back then clears the saved game.
		Do("click a1", "click a8", "wait 5");
		Assert.Equal("Checkmate! You win the match", Message);
		Assert.Equal(3, PlayerPrefs.GetInt("Life"));
		Do("press CloseMessage", "press Back");
		Assert.Equal("menu", Runtime.SceneName);
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void GameResumedOnTheAiTurnGoesOnToItsMate()
	{
		Resume(1, -1, "wKh1;wpg2;wph2;bKg8;bRa8;");
		Do("wait 5");
		Assert.Equal("Checkmate! You lose the match", Message);
	}

	[Fact]
	public void StalemateIsADraw()
	{
		Resume(1, 1, "bKa8;wQb1;wKc7;");
		// After Qb6 the king on a8 has no legal move and is not in check.
		Do("click b1", "click b6", "wait 4");
		Assert.Equal("The Game ends in a draw", Message);
	}

	[Fact]
	public void MapAndExitButtons()
	{
		NewGame();
		Do("wait 11.1", "press Zoom");
		Assert.Equal(0.8f, Obj("Camera2D").camera.rect.width);
		Assert.True(Shown("CloseMap") && !Shown("Zoom"));
		Do("press CloseMap");
		Assert.Equal(0.29f, Obj("Camera2D").camera.rect.width);
		Do("press Back");
		// Back opens the warning with Menu, Surrender and Cancel but no message.
		Assert.True(Shown("Warning") && Shown("Menu") && Shown("Surrender") && Shown("Cancel") && !Shown("Message"));
		Do("press Cancel");
		Assert.True(!Shown("PopUp") && Shown("Zoom"));
	}

	[Fact]
	public void MenuKeepsTheGameThatResumesAndSurrenderClearsIt()
	{
		NewGame("press ColorNameButton");
		// 17 s cover the intro and the AI's first move; Menu then saves the game and leaves.
		Do("wait 17", "click d7", "click d5", "press Back", "press Menu");
		string saved = PlayerPrefs.GetString("GameStatus");
		Assert.Equal("menu", Runtime.SceneName);
		Assert.StartsWith("-1$1$d5$d7$1$", saved);
		Do("press Start", "press PlayMenu", "press Resume", "wait 0.1");
		Assert.Equal(-1, World.SelectedSide);
		// Field six of the saved status is the position the rules engine takes back.
		Assert.Equal(saved.Split('$')[5], Rules.c0_position);
		Assert.EndsWith("B/Pawn", Art("d5"));
		Do("wait 13", "press Back", "press Surrender");
		Assert.Equal("menu", Runtime.SceneName);
		Assert.Equal("", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void SoundOptionsReachTheGame()
	{
		Menu();
		Do("press Start", "press Options", "press SoundButt", "press FxButt", "press BackOption", "press PlayMenu", "press Play", "wait 11.2", "click e2");
		Assert.True(Get<AudioSource>("Camera3D").mute);
		Assert.Equal("e2", Get<MovePieces>("GameController").SquareOrigin);
		Assert.Empty(MasterAudio.Played);
	}

	[Fact]
	public void LightballLoopsThroughItsWaypoints()
	{
		NewGame();
		Transform ball = Obj("Lightball").transform;
		// The ball goes out along x, then past z = 1, then back below x = 0.5, and is past x = 1
		// again by 7.5 s.
		Do("wait 1");
		Assert.True(ball.position.x > 0.9f && ball.position.z == 0);
		Do("wait 2");
		Assert.True(ball.position.z > 1);
		Do("wait 3");
		Assert.True(ball.position.x < 0.5f);
		Do("wait 1.5");
		Assert.True(ball.position.x > 1);
	}
}
