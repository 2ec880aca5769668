using System;
using System.Collections.Generic;
using Rensavia.Chess.Model;

namespace Rensavia.Chess.Engine
{
    /// <summary>
    /// Alpha-beta search over Board: captures are tried first, and the evaluation is material and
    /// simple placement from the side to move's view.
    /// </summary>
    public static class Search
    {
        static readonly int[] Value = { 0, 100, 320, 330, 500, 900, 0 };
        const int Mate = 100000;

        /// <summary>
        /// The best move at a depth in plies as "e2e4", or "" when the side to move has none.
        /// </summary>
        public static string BestMove(string fen, int depth)
        {
            string best = "";
            AlphaBeta(new Board(fen), depth, -2 * Mate, 2 * Mate, 0, ref best);
            return best;
        }

        /// <summary>
        /// The score for the side to move; at the root (ply 0) the move that raises alpha is kept.
        /// </summary>
        static int AlphaBeta(Board board, int depth, int alpha, int beta, int ply, ref string best)
        {
            if (depth <= 0)
                return board.InCheck(board.Side) && board.LegalMoves().Count == 0 ? -Mate + ply : Evaluate(board);
            bool anyLegal = false;
            foreach (ValuedMove vm in Ordered(board))
            {
                int side = board.Side;
                HistoryMove h = board.MakeMove(vm.move);
                if (!board.InCheck(side))
                {
                    anyLegal = true;
                    int score = -AlphaBeta(board, depth - 1, -beta, -alpha, ply + 1, ref best);
                    if (score > alpha)
                    {
                        alpha = score;
                        if (ply == 0) best = vm.move.ToString();
                    }
                }
                board.UnmakeMove(h);
                if (alpha >= beta) return alpha;
            }
            if (!anyLegal) return board.InCheck(board.Side) ? -Mate + ply : 0;
            return alpha;
        }

        static List<ValuedMove> Ordered(Board board)
        {
            List<ValuedMove> moves = new List<ValuedMove>();
            foreach (Move m in board.PseudoMoves())
            {
                int victim = Math.Abs(board.Squares[m.To]);
                int score = victim != 0 ? 10 * Value[victim] - Value[Math.Abs(board.Squares[m.From])] : Value[m.Promotion];
                moves.Add(new ValuedMove { move = m, score = score });
            }
            moves.Sort((a, b) => b.score.CompareTo(a.score));
            return moves;
        }

        static int Evaluate(Board board)
        {
            int score = 0;
            for (int sq = 0; sq < 64; sq++)
            {
                int piece = board.Squares[sq], type = Math.Abs(piece);
                if (piece == 0) continue;
                int file = sq % 8, rank = sq / 8;
                int centre = 7 - (Math.Abs(2 * file - 7) + Math.Abs(2 * rank - 7)) / 2;
                int advance = piece > 0 ? rank - 1 : 6 - rank;
                int place = type == Board.PAWN ? 5 * advance : type == Board.KNIGHT || type == Board.BISHOP ? 4 * centre : 0;
                score += Math.Sign(piece) * (Value[type] + place);
            }
            return score * board.Side;
        }
    }
}
