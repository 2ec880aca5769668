/*
 * Enumerates game states: normal, check, checkmate, stalemate, and three kinds of draw.
 */
namespace Rensavia.Chess.Model
{
    public enum GameStatus
    {
        Normal,
        Check,
        Checkmate,
        Stalemate,
        Draw50Move,
        DrawInsufficientMaterial,
        DrawRepetition
    }

}
