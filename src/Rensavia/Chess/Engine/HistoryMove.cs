/*
 * Pairs a Move with integer capture, castle, ep and fifty fields.
 */
using Rensavia.Chess.Model;

namespace Rensavia.Chess.Engine
{
    struct HistoryMove
    {
        public Move move;
        public int capture;
        public int castle;
        public int ep;
        public int fifty;
    }
}
