using Xunit;

public class BuildTests
{
	[Fact]
	public void GameAssemblyIsBuilt()
	{
		Assert.Equal("Assembly-CSharp", typeof(CommandResult).Assembly.GetName().Name);
	}
}
