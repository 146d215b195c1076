using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class Chapter3Tests : Play
{
    // The shortest way to the tutorial: the voicemail, one text to Molly, her reply.
    void ToTheTutorial()
    {
        game.Start("Chapter 3");
        Do("wait 10", "click Listen", "wait 13", "key Tab", "click Text", "click Angry", "wait 2", "click Send", "wait 15", "click Read", "wait 8");
        Assert.True(Find<Chapter3_logic>().timeToDrink);
    }

    [Fact]
    public void VoicemailCallsTextReplyRedRoomAndWhiskeyToChapter4()
    {
        game.Start("Chapter 3");
        Fisheye fisheye = Find<Fisheye>();
        Do("wait 10", "show");
        Assert.Contains("text Message: 1 new voicemail", Output);
        Do("click Listen", "wait 13", "click Call", "show");
        Assert.Contains("subtitle: Hi, Ted. It's me. I wanted to say a few more things.", Output);
        Assert.Contains("Call is hidden", Output);
        Assert.Contains("text Help Text: Press Tab or the right mouse button to take out the phone", Output);
        Assert.Equal("Stupid Guitar", Named("Guitar").transform.GetChild(0).GetComponent<TextMesh>().text);

        Do("key Tab", "click Call", "wait 1", "show", "wait 4");
        Assert.Contains("text Calling Screen: Calling Molly...", Output);
        Assert.Contains("subtitle: She's not picking up. Maybe I should text her.", Output);
        Do("click Text", "click Begging", "wait 2", "show", "click Send", "wait 15", "show");
        Assert.Contains("text Message: Please, let's talk about this.", Output);
        Assert.Contains("text Message: You've got 1 new message", Output);
        Assert.Contains("button Open App: Dating app (not interactable)", Output);
        Do("click Read", "show");
        Assert.Contains("text Message: Sorry, I don't think it's a good idea. I know you'll be all right. Hang in there.", Output);

        Do("wait 8", "key Tab", "look Whiskey", "click", "wait 3.5");
        Assert.True(Named("Walls").GetComponent<SpriteRenderer>().color.g < 0.5f);
        Assert.True(Named("Desk Lamp").GetComponentInChildren<Light>().color.g < 0.5f);
        Assert.Equal("Bottle Half", Named("Whiskey").GetComponent<SpriteRenderer>().sprite.name);
        Assert.InRange(fisheye.strengthX, 0.3f, 0.32f);
        Do("click", "wait 3.5");
        Assert.Equal("Bottle Quarter", Named("Whiskey").GetComponent<SpriteRenderer>().sprite.name);
        Assert.InRange(fisheye.strengthX, 0.5f, 0.52f);
        Do("click", "wait 2", "show");
        Assert.Contains("subtitle: Another glass of whiskey. Are you sure?", Output);
        Assert.Contains("button Answer1: Yes", Output);
        Do("click Answer1", "wait 12");
        Assert.Equal("Chapter 4", Scene);
    }

    static readonly Dictionary<string, string[]> WaysOut = new Dictionary<string, string[]>
    {
        ["DRINKY_THE_DRUNK_GUY"] = new[] { "key Tab", "look Whiskey", "click", "wait 3.5", "click", "wait 3.5", "click", "wait 2" },
        ["ANYWHERE_BUT_HERE"] = new[] { "key Tab", "look Coat Rack", "click", "wait 2" },
        ["TENDER_APP"] = new[] { "click Back Button", "click Open App", "click Like", "wait 6", "click Start Chat", "wait 2" },
    };

    [Theory]
    [InlineData("DRINKY_THE_DRUNK_GUY")]
    [InlineData("ANYWHERE_BUT_HERE")]
    [InlineData("TENDER_APP")]
    public void EachWayOutGivesItsOwnAchievement(string achievement)
    {
        ToTheTutorial();
        Do(WaysOut[achievement]);
        Do("click Answer1", "wait 12");
        foreach (string other in WaysOut.Keys)
            Assert.Equal(other == achievement, Unlocked(other));
        Assert.Equal("Chapter 4", Scene);
    }

    [Fact]
    public void AnAreYouSureLeftUnansweredIsNoAndKeepsThePlayerInTheRoom()
    {
        ToTheTutorial();
        Do("key Tab", "look Front Door", "click", "wait 2", "show", "wait 17.6");
        Assert.Contains("button Answer2: No", Output);
        Assert.Equal("Chapter 3", Scene);
        Assert.False(Find<Chapter3_logic>().gettingAir);
        Assert.DoesNotContain("subtitle: I need to get out of here.", Output);
        Do("click", "wait 2");
        Assert.Equal(2, Regex.Matches(Output, "subtitle: Going out to get some air, like this. Are you sure?").Count);
    }

    [Fact]
    public void SendStaysDisabledUntilTheMessageIsTypedOut()
    {
        game.Start("Chapter 3");
        Do("wait 10", "click Listen", "wait 13", "key Tab", "click Text", "click Send", "click Angry", "wait 1", "click Send");
        Do("click Back Button", "click Text", "wait 2", "click Send");
        Assert.Equal(3, Regex.Matches(Output, "Send is not interactable").Count);
        Assert.False(Find<Phone>().messageSentToMolly);
        Do("click Self-concious", "wait 3", "click Send");
        Assert.True(Find<Phone>().messageSentToMolly);
    }

    [Fact]
    public void TheDatingAppsLastProfileDisablesLikeAndDislike()
    {
        ToTheTutorial();
        Do("click Back Button", "click Open App", "click Dislike", "click Dislike", "show");
        Assert.Contains("text Girl Description: Brunette taking a selfie in a bathroom", Output);
        Do("click Dislike", "show");
        Assert.Contains("text Girl Description: There are no more active users in the area at the moment", Output);
        Assert.Contains("button Like: Like (not interactable)", Output);
        Assert.Contains("button Dislike: Dislike (not interactable)", Output);
        Assert.False(Find<Phone>().foundAMatch);
    }
}
