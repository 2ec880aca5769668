/*
 * Declares king castling checks and pawn two-square and en passant capture checks, each given a
 * board plus from and to squares.
 */
namespace Rensavia.Chess.Model
{
	public interface IKing
	{
        bool CanCastleLong(Board board, int from, int to);
        bool CanCastleShort(Board board, int from, int to);
	}

    public interface IPawn
    {
        bool IsTwoSquaresMove(Board board, int from, int to);
        bool IsEnPassantCaptureMove(Board board, int from, int to);
    }
}
