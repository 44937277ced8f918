using Xunit;

public class JobTests
{
	[Fact]
	public void J1_StartAGame()
	{
		Host.NewGame(7);
	}
}
