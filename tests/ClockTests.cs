/*
 * Checks that the Chapter 2 clock follows game time and halts while Escape's pause is on. Also
 * checks that Escape puts away a ringing phone and that an unlocked achievement is printed and
 * stored.
 */
using UnityEngine;
using Xunit;

public class ClockTests : Play
{
    [Fact]
    public void TheClockFollowsGameTimeAndStopsWithHelpAndPhoneWhilePaused()
    {
        game.Start("Chapter 2");
        Clock clock = Find<Clock>();
        Do("wait 9.98");
        // The second hand turns 6 degrees per second, so at 10 seconds it stands at 60 degrees.
        Assert.Equal(6f * clock.second, clock.secondArrow.transform.localEulerAngles.z, 0);
        Assert.Equal(10f, clock.second, 1);
        Do("key Escape", "wait 5");
        Assert.Equal(10f, clock.second, 1);
        Assert.False(Named("Help Text 2").activeSelf);
        Do("key Escape", "wait 5");
        Assert.Equal(15f, clock.second, 1);
        // Unpausing resumes the clock and brings back the second help text.
        Assert.True(Named("Help Text 2").activeSelf);

        Do("wait 360", "key Tab");
        Phone phone = Find<Phone>();
        Assert.True(phone.on && phone.audioSource.isPlaying);
        Do("key Escape");
        Assert.False(phone.on || phone.audioSource.isPlaying);
    }

    [Fact]
    public void AnAchievementReachesSteamThroughSteamScript()
    {
        game.Start("Chapter 2");
        Do("wait 9.5", "look \"Bedside Lamp\"", "click", "wait 2.5");
        Assert.Contains("achievement: EVERYTHING_IS_ILLUMINATED", Output);
        Assert.True(Unlocked("EVERYTHING_IS_ILLUMINATED"));
    }
}
