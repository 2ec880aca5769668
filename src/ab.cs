/// <summary>
/// An empty internal class whose public constructor takes no arguments and does nothing.
/// </summary>
internal class ab
{
	public ab()
	{
	}
}
