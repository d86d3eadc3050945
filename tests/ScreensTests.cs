using UnityEngine;
using Xunit;

[Collection("scene")]
public class ScreensTests
{
	public ScreensTests() { Host.Reset(); }

	[Fact]
	public void SplashLoadsTheMenuAfterSevenSeconds()
	{
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		MovieTexture movie = Host.Movie("splash");
		camera.AddComponent<videoSplashScreen>().VideoSplash = movie;
		Host.Run(6.5f);
		Assert.True(Host.IsPlaying(movie));
		Assert.Equal("Video_Splash", Host.LoadedLevel);
		Host.Run(1f);
		Assert.Equal("00_Menu", Host.LoadedLevel);
	}
}
