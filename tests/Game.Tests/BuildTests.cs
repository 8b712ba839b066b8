using Xunit;

namespace Game.Tests
{
	public class BuildTests
	{
		[Fact]
		public void BuildInformationIsCompiledIn()
		{
			Assert.Equal("9121", SRDebugger.BuildInformation.BuildNumber);
		}
	}
}
