namespace Rensavia.Chess.Model
{
    /// <summary>
    /// A move by square indexes (a1 = 0, h8 = 63); Promotion is the piece type a pawn becomes, or 0.
    /// </summary>
    public struct Move
    {
        public int From;
        public int To;
        public int Promotion;

        public Move(int from, int to, int promotion = 0)
        {
            From = from;
            To = to;
            Promotion = promotion;
        }

        public override string ToString()
        {
            return Board.Name(From) + Board.Name(To);
        }
    }
}
