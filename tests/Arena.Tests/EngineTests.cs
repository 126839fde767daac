/*
 * Checks that PlayerPrefsX arrays outlive Engine.Reset, and that a Blinker driven only by stepped
 * frames switches its target off and on at set times.
 */
using UnityEngine;
using Xunit;

public class EngineTests : GameTest
{
	[Fact]
	public void PlayerPrefsXArraysSurviveARestart()
	{
		PlayerPrefsX.SetIntArray("Scores", 10, 250, 3000);
		PlayerPrefsX.SetBoolArray("Unlocked", true, false, true);
		Engine.Reset();
		Assert.Equal(new int[] { 10, 250, 3000 }, PlayerPrefsX.GetIntArray("Scores"));
		Assert.Equal(new bool[] { true, false, true }, PlayerPrefsX.GetBoolArray("Unlocked"));
	}

	[Fact]
	public void BlinkerTogglesItsObjectOnTheFrameLoop()
	{
		GameObject light = new GameObject("Light");
		Blinker blinker = new GameObject("Blinker").AddComponent<Blinker>();
		blinker.blinker = light;
		// Fifteen 0.02 s frames: the light should be off at 0.3 s, on again by 0.5 s and off by
		// 2.5 s.
		Run(0.3f);
		Assert.False(light.activeSelf);
		Run(0.2f);
		Assert.True(light.activeSelf);
		Run(2f);
		Assert.False(light.activeSelf);
	}
}
