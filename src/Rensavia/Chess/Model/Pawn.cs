using System;

namespace Rensavia.Chess.Model
{
    public class Pawn : IPawn
    {
        /// <summary>
        /// From its starting rank, straight on over two empty squares.
        /// </summary>
        public bool IsTwoSquaresMove(Board board, int from, int to)
        {
            int side = Math.Sign(board.Squares[from]);
            return board.Squares[from] == side * Board.PAWN && side != 0 && from / 8 == (side == 1 ? 1 : 6)
                && to == from + 16 * side && board.Squares[from + 8 * side] == 0 && board.Squares[to] == 0;
        }

        /// <summary>
        /// One step forward and aside onto the en passant square, behind the other side's pawn
        /// that has just moved two squares.
        /// </summary>
        public bool IsEnPassantCaptureMove(Board board, int from, int to)
        {
            int side = Math.Sign(board.Squares[from]);
            return board.Squares[from] == side * Board.PAWN && side != 0 && to == board.EnPassant && board.Squares[to] == 0
                && to / 8 - from / 8 == side && Math.Abs(to % 8 - from % 8) == 1 && board.Squares[to - 8 * side] == -side * Board.PAWN;
        }
    }
}
