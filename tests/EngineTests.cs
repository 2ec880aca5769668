/*
 * Checks Search.BestMove on three FEN positions at fixed depths: a back-rank mate, a hanging
 * queen, and a position already mated, which gets an empty move string.
 */
using Rensavia.Chess.Engine;
using Xunit;

public class EngineTests
{
	[Fact]
	public void FindsMateInOne()
	{
		Assert.Equal("a1a8", Search.BestMove("6k1/5ppp/8/8/8/8/8/R5K1 w - - 0 1", 3));
	}

	[Fact]
	public void TakesAHangingQueen()
	{
		Assert.Equal("d2d5", Search.BestMove("4k3/8/8/3q4/8/8/3R4/4K3 w - - 0 1", 2));
	}

	[Fact]
	public void MatedSideGetsNoAnswer()
	{
		Assert.Equal("", Search.BestMove("rnb1kbnr/pppp1ppp/8/4p3/6Pq/5P2/PPPPP2P/RNBQKBNR w KQkq - 1 3", 3));
	}
}
