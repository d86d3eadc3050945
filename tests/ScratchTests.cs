using UnityEngine;
using Xunit;
using Xunit.Abstractions;

[Collection("scene")]
public class ScratchTests
{
	readonly ITestOutputHelper o;
	public ScratchTests(ITestOutputHelper o) { this.o = o; Host.Reset(); }

	[Fact]
	public void RigRuns()
	{
		Rig r = Rig.Build();
		Host.Frames(30);
		foreach (string e in Host.Errors) o.WriteLine(e.Length > 600 ? e.Substring(0, 600) : e);
		Assert.Empty(Host.Errors);
	}
}
