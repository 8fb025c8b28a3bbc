using Xunit;

namespace Game.Tests
{
	public class BootTests
	{
		[Fact]
		public void LogoAnimatesThenLoadsPatch()
		{
			Play play = new Play().Run("wait scene Patch 10", "show SpriteAnimation");
			play.Passed();
			play.Has("scene Logo");
			play.Has("scene Patch");
		}
	}
}
