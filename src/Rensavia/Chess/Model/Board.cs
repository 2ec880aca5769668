/*
 * Holds a chess position as 64 signed integers and generates, plays and takes back moves on it.
 * PseudoMoves lists moves by the pieces' rules, LegalMoves keeps those that survive being played
 * with MakeMove, tested with InCheck and undone with UnmakeMove, and Status builds on that count.
 * MakeMove returns a HistoryMove with the captured piece and the castling, en passant and
 * fifty-move values it overwrote, and UnmakeMove needs that record, undoing moves in reverse
 * order, to restore the board. Castling and en passant checks go to the stateless King and Pawn
 * helpers, which read this board's fields.
 */
using System;
using System.Collections.Generic;
using Rensavia.Chess.Engine;

namespace Rensavia.Chess.Model
{
    /// <summary>
    /// A chess position. Squares run a1 = 0 to h8 = 63; a piece is its type (PAWN to KING), positive
    /// for white and negative for black. Side is 1 when white moves, -1 when black does. Castle holds
    /// the rights as bits: 1 white short, 2 white long, 4 black short, 8 black long.
    /// </summary>
    public class Board
    {
        /// <summary>
        /// Each type code is one more than its index in Letters: PAWN is Letters[0] and KING is
        /// Letters[5].
        /// </summary>
        public const int PAWN = 1, KNIGHT = 2, BISHOP = 3, ROOK = 4, QUEEN = 5, KING = 6;
        public const string Letters = "PNBRQK";

        /// <summary>
        /// The index is the square and the value the signed piece type, with 0 for an empty square.
        /// </summary>
        public int[] Squares = new int[64];
        public int Side;
        public int Castle;
        /// <summary>
        /// The square a pawn passed over on the last two-square move, or -1.
        /// </summary>
        public int EnPassant;
        /// <summary>
        /// Plies since the last pawn move or capture; MakeMove sets it and UnmakeMove restores it.
        /// </summary>
        public int Fifty;

        /// <summary>
        /// Shared helpers with no state of their own; each call is passed the board.
        /// </summary>
        static readonly IKing King = new King();
        static readonly IPawn Pawn = new Pawn();
        /// <summary>
        /// Knight jumps as (file, rank) steps.
        /// </summary>
        static readonly int[][] KnightSteps = { new[] { 1, 2 }, new[] { 2, 1 }, new[] { 2, -1 }, new[] { 1, -2 }, new[] { -1, -2 }, new[] { -2, -1 }, new[] { -2, 1 }, new[] { -1, 2 } };
        // The eight directions: the first four are diagonal, the last four straight.
        static readonly int[][] Directions = { new[] { 1, 1 }, new[] { 1, -1 }, new[] { -1, 1 }, new[] { -1, -1 }, new[] { 1, 0 }, new[] { -1, 0 }, new[] { 0, 1 }, new[] { 0, -1 } };

        /// <summary>
        /// Reads a FEN: the placement starts at a8 = 56, then the side, castling, en passant and an
        /// optional halfmove count; the fullmove number is not read.
        /// </summary>
        public Board(string fen)
        {
            string[] parts = fen.Split(' ');
            int sq = 56;
            foreach (char c in parts[0])
            {
                // After a full rank, sq is 8 past that rank's start, so going back 16 lands on the
                // next rank's a-file: 64 after rank 8 becomes 48, a7.
                if (c == '/') sq -= 16;
                else if (char.IsDigit(c)) sq += c - '0';
                else Squares[sq++] = (Letters.IndexOf(char.ToUpper(c)) + 1) * (char.IsUpper(c) ? 1 : -1);
            }
            Side = parts[1] == "w" ? 1 : -1;
            // Bit i is set when the i-th letter of KQkq appears in the castling field.
            for (int i = 0; i < 4; i++)
                if (parts[2].IndexOf("KQkq"[i]) >= 0) Castle |= 1 << i;
            EnPassant = parts[3] == "-" ? -1 : Index(parts[3]);
            Fifty = parts.Length > 4 ? int.Parse(parts[4]) : 0;
        }

        public static int Index(string square)
        {
            // "e4" gives ('4' - '1') * 8 + ('e' - 'a') = 24 + 4 = 28, and Name(28) turns it back
            // into "e4".
            return (square[1] - '1') * 8 + square[0] - 'a';
        }

        public static string Name(int square)
        {
            return "" + (char)('a' + square % 8) + (char)('1' + square / 8);
        }

        /// <summary>
        /// The square a file and rank step away, or -1 off the board.
        /// </summary>
        static int Step(int square, int file, int rank)
        {
            // Works in file and rank rather than adding to the index, so a step off the a- or
            // h-file returns -1 instead of wrapping to the other edge.
            int f = square % 8 + file, r = square / 8 + rank;
            return f < 0 || f > 7 || r < 0 || r > 7 ? -1 : r * 8 + f;
        }

        /// <summary>
        /// Looks outward from the square for each kind of attacker of bySide: pawns, knights, an
        /// adjacent king, and along each ray the first piece met.
        /// </summary>
        public bool IsAttacked(int square, int bySide)
        {
            int t;
            // A white pawn attacks upward, so white pawns that hit the square stand one rank below
            // it, hence the rank step -bySide.
            for (int f = -1; f <= 1; f += 2)
                if ((t = Step(square, f, -bySide)) >= 0 && Squares[t] == bySide * PAWN) return true;
            foreach (int[] d in KnightSteps)
                if ((t = Step(square, d[0], d[1])) >= 0 && Squares[t] == bySide * KNIGHT) return true;
            for (int i = 0; i < 8; i++)
            {
                int[] d = Directions[i];
                // The first step in each direction also tests for the adjacent king, and t then
                // serves as the start of that ray.
                if ((t = Step(square, d[0], d[1])) >= 0 && Squares[t] == bySide * KING) return true;
                for (; t >= 0; t = Step(t, d[0], d[1]))
                {
                    if (Squares[t] == 0) continue;
                    // Diagonals (i below 4) are bishop rays and the rest rook rays; a queen counts
                    // on both, and any other piece blocks the ray.
                    if (Squares[t] == bySide * QUEEN || Squares[t] == bySide * (i < 4 ? BISHOP : ROOK)) return true;
                    break;
                }
            }
            return false;
        }

        public bool InCheck(int side)
        {
            // Finds the side's king by its value; the attackers are the other side.
            return IsAttacked(Array.IndexOf(Squares, side * KING), -side);
        }

        /// <summary>
        /// The moves of the side to move that follow the pieces' rules, which may leave its own
        /// king in check. A pawn reaching the last rank becomes a queen.
        /// </summary>
        internal List<Move> PseudoMoves()
        {
            List<Move> moves = new List<Move>();
            for (int from = 0; from < 64; from++)
            {
                // Multiplying by Side makes the mover's pieces positive, so one set of tests
                // serves both colours; empty and enemy squares are skipped.
                int piece = Squares[from] * Side, t;
                if (piece <= 0) continue;
                if (piece == PAWN)
                {
                    // The two-square move is tried only when the square in front is empty.
                    if (Squares[t = from + 8 * Side] == 0)
                    {
                        AddPawnMove(moves, from, t);
                        if (Pawn.IsTwoSquaresMove(this, from, from + 16 * Side)) moves.Add(new Move(from, from + 16 * Side));
                    }
                    // A diagonal step needs an enemy piece there (product below zero) or must be
                    // an en passant capture.
                    for (int f = -1; f <= 1; f += 2)
                        if ((t = Step(from, f, Side)) >= 0 && (Squares[t] * Side < 0 || Pawn.IsEnPassantCaptureMove(this, from, t)))
                            AddPawnMove(moves, from, t);
                }
                else if (piece == KNIGHT || piece == KING)
                {
                    // Directions also serves as the king's eight single steps; a target is allowed
                    // when it is empty or enemy, a product of 0 or below.
                    foreach (int[] d in piece == KNIGHT ? KnightSteps : Directions)
                        if ((t = Step(from, d[0], d[1])) >= 0 && Squares[t] * Side <= 0) moves.Add(new Move(from, t));
                    // Castling lands two files from the king; whether the king ends in check is
                    // left to LegalMoves or the search.
                    if (piece == KING && King.CanCastleShort(this, from, from + 2)) moves.Add(new Move(from, from + 2));
                    if (piece == KING && King.CanCastleLong(this, from, from - 2)) moves.Add(new Move(from, from - 2));
                }
                else
                {
                    // Rooks use directions 4 to 7, bishops 0 to 3 and queens all eight.
                    for (int i = piece == ROOK ? 4 : 0; i < (piece == BISHOP ? 4 : 8); i++)
                        for (t = Step(from, Directions[i][0], Directions[i][1]); t >= 0 && Squares[t] * Side <= 0; t = Step(t, Directions[i][0], Directions[i][1]))
                        {
                            moves.Add(new Move(from, t));
                            // The loop condition stops before an own piece; an enemy piece is
                            // added as a capture and then ends the ray.
                            if (Squares[t] != 0) break;
                        }
                }
            }
            return moves;
        }

        static void AddPawnMove(List<Move> moves, int from, int to)
        {
            // Ranks 0 and 7 are the last ranks, so a pawn move there carries QUEEN and any other
            // carries 0.
            moves.Add(new Move(from, to, to / 8 == 0 || to / 8 == 7 ? QUEEN : 0));
        }

        public List<Move> LegalMoves()
        {
            List<Move> legal = new List<Move>();
            // Side is saved first because MakeMove hands the move to the other side.
            int side = Side;
            foreach (Move m in PseudoMoves())
            {
                HistoryMove h = MakeMove(m);
                if (!InCheck(side)) legal.Add(m);
                UnmakeMove(h);
            }
            return legal;
        }

        public GameStatus Status()
        {
            bool check = InCheck(Side);
            // No legal move is mate when in check and stalemate otherwise.
            if (LegalMoves().Count == 0) return check ? GameStatus.Checkmate : GameStatus.Stalemate;
            return check ? GameStatus.Check : GameStatus.Normal;
        }

        /// <summary>
        /// Plays a move of the piece on From, whichever side it is: a capture, en passant, the rook of
        /// a castling and a promotion (to a queen when none is given) are played with it.
        /// </summary>
        internal HistoryMove MakeMove(Move m)
        {
            int piece = Squares[m.From], side = Math.Sign(piece);
            bool pawn = piece == side * PAWN;
            // Promotion is cleared for any move that isn't a pawn reaching rank 1 or 8, and set to
            // QUEEN when such a pawn move has none; Move is a struct, so this changes the copy
            // that goes into the history.
            if (!pawn || (m.To / 8 != 0 && m.To / 8 != 7)) m.Promotion = 0;
            else if (m.Promotion == 0) m.Promotion = QUEEN;
            // The record keeps the target's old content, which is 0 for en passant, and the values
            // this move overwrites.
            HistoryMove h = new HistoryMove { move = m, capture = Squares[m.To], castle = Castle, ep = EnPassant, fifty = Fifty };

            // Tested before the squares change, since it needs the old EnPassant and the
            // still-empty target; the taken pawn sits one rank behind the target from the mover's
            // view.
            if (Pawn.IsEnPassantCaptureMove(this, m.From, m.To)) Squares[m.To - 8 * side] = 0;
            // A king moving two squares is castling, so its rook moves too.
            if (piece == side * KING && Math.Abs(m.To - m.From) == 2) MoveRook(m, false);
            Squares[m.To] = m.Promotion != 0 ? side * m.Promotion : piece;
            Squares[m.From] = 0;

            // A two-square pawn move leaves the square it passed: e2 (12) to e4 (28) gives 12 + 8
            // = 20, e3.
            EnPassant = pawn && Math.Abs(m.To - m.From) == 16 ? m.From + 8 * side : -1;
            // Moving from or capturing on a king or rook home square clears the rights that
            // CastleLost gives for it.
            Castle &= ~(CastleLost(m.From) | CastleLost(m.To));
            Fifty = pawn || h.capture != 0 ? 0 : Fifty + 1;
            Side = -side;
            return h;
        }

        internal void UnmakeMove(HistoryMove h)
        {
            Move m = h.move;
            // The sign of the moved piece on To gives its side, and a promoted piece is put back
            // as a pawn.
            int side = Math.Sign(Squares[m.To]);
            int piece = m.Promotion != 0 ? side * PAWN : Squares[m.To];
            Squares[m.From] = piece;
            Squares[m.To] = h.capture;
            // An undone en passant capture is a pawn's diagonal move onto the old en passant
            // square with nothing captured there; the taken pawn goes back one rank behind it.
            if (piece == side * PAWN && m.To == h.ep && h.capture == 0 && m.To % 8 != m.From % 8) Squares[m.To - 8 * side] = -side * PAWN;
            if (piece == side * KING && Math.Abs(m.To - m.From) == 2) MoveRook(m, true);
            Castle = h.castle;
            EnPassant = h.ep;
            Fifty = h.fifty;
            Side = side;
        }

        void MoveRook(Move m, bool back)
        {
            // corner is the rook's home and beside is the square the king crossed: short from e1
            // (4) to g1 (6) gives corner 7 (h1) and beside 5 (f1), and long from 4 to 2 gives 0
            // (a1) and 3 (d1).
            int corner = m.To > m.From ? m.From + 3 : m.From - 4, beside = (m.From + m.To) / 2;
            // back swaps the two squares, so UnmakeMove returns the rook to its corner.
            int from = back ? beside : corner, to = back ? corner : beside;
            Squares[to] = Squares[from];
            Squares[from] = 0;
        }

        /// <summary>
        /// The castling bits lost when a move starts or ends on the square: e1 clears 1 and 2, h1
        /// clears 1, a1 clears 2, and e8, h8 and a8 do the same for black with 4 and 8.
        /// </summary>
        static int CastleLost(int square)
        {
            switch (square)
            {
                case 4: return 3;
                case 7: return 1;
                case 0: return 2;
                case 60: return 12;
                case 63: return 4;
                case 56: return 8;
            }
            return 0;
        }
    }
}
