/*
 * Pairs a Move with an integer score for ranking or comparison.
 */
using Rensavia.Chess.Model;

namespace Rensavia.Chess.Engine
{
    struct ValuedMove
    {
        public Move move;
        public int score;
    }
}
