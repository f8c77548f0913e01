using Xunit;
using UnityEngine;

public class HostTests
{
	// The start: the main menu opens, and typed commands reach every scene with no script error.
	[Fact]
	public void TypedCommandsReachEveryScene()
	{
		Host.Boot();
		Assert.StartsWith("scene MainMenu", Host.Execute("state"));
		foreach (string scene in new[] { "LevelSelection", "TehranLevels", "IsfahanLevels", "MainLevel", "TutorialLevel" })
		{
			Assert.Equal("loaded " + scene, Host.Execute("load " + scene));
			Host.Execute("wait 1");
			Assert.StartsWith("scene " + scene, Host.Execute("state"));
		}
		Assert.Empty(Engine.Errors);
	}
}
