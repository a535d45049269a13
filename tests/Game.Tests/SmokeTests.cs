using Xunit;
public class SmokeTests
{
	[Fact]
	public void Walk()
	{
		using (GameHost host = new GameHost("game"))
		{
			host.Run("hold D 1");
			Assert.Contains("player: x=", host.Screen());
		}
	}
}
