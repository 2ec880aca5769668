using System;

namespace Rensavia.Chess.Model
{
    /// <summary>
    /// Castling: the right is kept, the squares between king and rook are empty, and the king is
    /// neither in check nor crossing an attacked square (landing in check is refused as for any move).
    /// </summary>
    public class King : IKing
    {
        public bool CanCastleShort(Board board, int from, int to)
        {
            return CanCastle(board, from, to, 1, 1, 4);
        }

        public bool CanCastleLong(Board board, int from, int to)
        {
            return CanCastle(board, from, to, -1, 2, 8);
        }

        static bool CanCastle(Board board, int from, int to, int way, int whiteRight, int blackRight)
        {
            int side = Math.Sign(board.Squares[from]);
            int rook = way == 1 ? from + 3 : from - 4;
            if (board.Squares[from] != side * Board.KING || from != (side == 1 ? 4 : 60) || to != from + 2 * way) return false;
            if ((board.Castle & (side == 1 ? whiteRight : blackRight)) == 0 || board.Squares[rook] != side * Board.ROOK) return false;
            for (int sq = from + way; sq != rook; sq += way)
                if (board.Squares[sq] != 0) return false;
            return !board.IsAttacked(from, -side) && !board.IsAttacked(from + way, -side);
        }
    }
}
