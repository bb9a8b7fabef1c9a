/*
 * Drives the menu scenes through the shared Host harness, checking the opening's squawk timing and
 * how taps move between start, tutorial pages and credits. Each test loads its scene itself.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Host {
	[Fact]
	public void OpeningSquawksTwiceThenOpensTheMenu() {
		Engine.Load(0);
		// The first squawk must land between 1.98 and 2.02 seconds after loading, and the menu
		// level (2) must follow within about two more seconds.
		Wait(1.98f);
		Assert.Empty(Engine.Heard);
		Wait(0.04f);
		Assert.Equal(new[] { "squawk" }, Engine.Heard);
		Wait(0.5f);
		Assert.Equal(new[] { "squawk", "squawk" }, Engine.Heard);
		Assert.Equal(0, Engine.Level);
		Wait(2);
		Assert.Equal(2, Engine.Level);
	}

	[Fact]
	public void StartOpensTheGame() {
		Engine.Load(2);
		Tap(650, 150);
		Assert.Equal(1, Engine.Level);
	}

	[Fact]
	public void TutorialWalksItsPagesAndGoesBack() {
		Engine.Load(2);
		Press(650, 300);
		Assert.True(Shows("texture tut1"));
		// Tap then Press are two forward taps; Press adds the frame that redraws the page.
		Tap(850, 600);
		Press(850, 600);
		Assert.True(Shows("texture tut4"));
		Press(850, 600);
		Assert.True(Shows("texture tut3"));
		Assert.False(Shows("\"Next\""));
		Tap(50, 600);
		Press(50, 600);
		Assert.True(Shows("texture tut2"));
		Tap(50, 600);
		Press(50, 600);
		Assert.True(Shows("texture bg2"));
	}

	[Fact]
	public void CreditsOpenAndBackReturns() {
		Engine.Load(2);
		Press(650, 420);
		Assert.True(Shows("texture credits"));
		Press(50, 600);
		Assert.True(Shows("texture bg2"));
		Assert.True(Shows("startStyle"));
	}
}
