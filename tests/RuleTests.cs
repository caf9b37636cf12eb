/*
 * Checks touch dead zones, the speed cap with its mirroring, and the 25-spin bonus. Every fact
 * starts in a challenge round that has already waited past the start delay, as set up by the
 * constructor.
 */
using UnityEngine;
using Xunit;

/// <summary>The rules that the challenge round rests on, through the example's main scene.</summary>
public class RuleTests : SceneTest
{
	public RuleTests()
	{
		StartGame();
		Run("click GameManager MyButtonAction_Play", "frames 40");
	}

	[Fact]
	public void TouchesInTheDeadZoneOrStartingOnAButtonDoNotSpin()
	{
		// The last swipe's reported touch position is its last point (100, 1500) less the centre
		// of the 1080 x 1920 screen (540, 960), which gives (-440, 540).
		Run("swipe 480 960 600 960 10");
		Assert.Equal(0, Cube.myRotationSpeed);

		Run("swipe 140 110 100 1500 10");
		Assert.Equal(0, Cube.myRotationSpeed);

		Run("swipe 100 300 100 1500 10", "frames 3");
		Assert.NotEqual(0, Cube.myRotationSpeed);
		Assert.Equal(new Vector2(-440, 540), Manager.myInput.myTouchPosition);
	}

	[Fact]
	public void ASwipeIsCappedAtMaxRPMAndMirroredWhenExactlyOneFlipApplies()
	{
		// A fast swipe caps speed at magnitude 62.5. Full tilt mirrors its sign, and adding a flip
		// mirrors it back.
		Run("swipe 140 1360 940 1360 2");
		Assert.Equal(-62.5f, Cube.myRotationSpeed, 0);

		Run("slider TiltSlider 1", "swipe 140 1360 940 1360 2");
		Assert.Equal(62.5f, Cube.myRotationSpeed, 0);

		Run("click Cube MyButtonAction_Flip", "frames 40", "swipe 140 1360 940 1360 2");
		Assert.Equal(-62.5f, Cube.myRotationSpeed, 0);
	}

	[Fact]
	public void EachTwentyFifthSpinShowsTheTimeBonusAndAddsOneGem()
	{
		// At 24.9 one frame of max speed crosses 25, which pays one gem and shows the time bonus
		// with its sound. Passing 26 adds nothing, and the bonus hides within 120 frames.
		Cube.mySpinCounter = 24.9f;
		Run("click Cube MyButtonAction_MaxSpeed", "frames 1");
		Assert.True(Manager.myTimeBonus.activeSelf);
		Assert.Equal(1, Manager.myDiamondsCollected);
		Assert.True(Manager.mySound.myAudioTimeBonus.isPlaying);

		Run("frames 10");
		Assert.True(Cube.mySpinCounter > 26);
		Assert.Equal(1, Manager.myDiamondsCollected);
		Run("frames 120");
		Assert.False(Manager.myTimeBonus.activeSelf);
	}
}
