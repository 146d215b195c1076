/*
 * Plays Chapter 2, the tidying of the room, by looking at named objects and clicking, with fixed
 * waits between steps. It then checks subtitles, labels and texts in Output, together with
 * sprites, PlayerPrefs and achievements. Put takes a thing and drops it on a container, waiting
 * out the sound and line in between. The waits are matched to the scene's events, so shortening
 * one can make a later click come before its target is ready.
 */
using UnityEngine;
using Xunit;

public class Chapter2Tests : Play
{
    // Takes the thing (its pick sound, then Ted's line) and puts it where it belongs.
    void Put(string thing, string container) =>
        Do($"look {thing}", "click", "wait 2.5", $"look {container}", "click", "wait 2");

    [Fact]
    public void TidyingTheRoomThenAnsweringMollysCallLeadsToChapter3()
    {
        game.Start("Chapter 2");
        // This feeds Henry and looks at the clock before any tidying.
        Do("wait 9.5", "look Henry", "click", "wait 6.5", "look Clock", "click", "wait 4.5");
        // The label for the wardrobe is printed by "show" while the shirt is held over it.
        Do("look Striped Shirt", "click", "wait 2.5", "look Wardrobe", "wait 0.5", "show", "click", "wait 2");
        Assert.Contains("label Wardrobe: Wardrobe", Output);
        Put("Pillow", "Bed");
        Put("Wine Bottle", "Trash Can");
        // Wine bottles and pizza boxes are each put away twice, while their lines are checked
        // below to be spoken once.
        Put("Wine Bottle", "Trash Can");
        Put("Whiskey Bottle", "Trash Can");
        Put("Pizza Box", "Trash Can");
        Put("Pizza Box", "Trash Can");
        Put("Book Mess", "Bookcase");
        Do("look Sheets", "click", "wait 4.5", "look Food Flakes Mess", "click", "wait 6.5");
        Do("look Desk Lamp", "look Lamp", "look Bedside Lamp", "click", "wait 2.5", "look Guitar", "click");
        Put("Food Flakes", "Fish Tank");
        Assert.True(Named("Missing Pillow").activeSelf && Named("Clean Bed").activeSelf && Named("Food Flakes Later").activeSelf);
        Assert.Equal("Bookcase Full", Named("Bookcase").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("subtitle: There you go, Henry. Dinner is served.", Output);
        // Splitting Output on a line gives two pieces only when the line occurs exactly once.
        Assert.All(new[] { "Empty wine bottles.", "Old pizza boxes." }, line => Assert.Equal(2, Output.Split(line).Length));

        // Seventy seconds later the phone is taken out with Tab, the call is listened to, and
        // Answer1 is given.
        Do("wait 70", "show", "key Tab", "show", "click Listen", "wait 8.5", "click Answer1", "wait 14");
        Assert.Contains("text Help Text: Press Tab to take out the phone", Output);
        Assert.Contains("text Message: Molly is calling", Output);
        Assert.Contains("subtitle: I'm fine. I just need some time on my own.", Output);
        Assert.Equal("Is everything okay?", Find<MenuLogic>().compassion);
        // After this run both the guitar and all_objects values are stored as 1.
        Assert.Equal(1, PlayerPrefs.GetInt("guitar"));
        Assert.Equal(1, PlayerPrefs.GetInt("all_objects"));
        Assert.All(new[] { "HUNGRY_HENRY", "EVERYTHING_IS_ILLUMINATED", "MONICA", "TAKE_YOUR_TIME" }, a => Assert.True(Unlocked(a), a));
        Do("wait 3.5");
        Assert.Equal("Chapter 3", Scene);
    }

    [Fact]
    public void AThingGoesOnlyIntoItsOwnContainer()
    {
        game.Start("Chapter 2");
        Do("wait 9.5", "look Striped Shirt", "click", "wait 4.5");
        // The held shirt is clicked on the wrong targets. It is neither taken nor fed to Henry,
        // and it stays parented to the camera.
        foreach (string other in new[] { "Trash Can", "Henry" }) Do($"look {other}", "click", "wait 2.5");
        Assert.DoesNotContain("Hungry, buddy?", Output);
        Assert.Equal(Find<MyCamera>().transform, Named("Striped Shirt").transform.parent);
        // The wardrobe removes the shirt and clears holdingObject; the 0.1 second wait lets that
        // take effect.
        Do("look Wardrobe", "click", "wait 0.1");
        Assert.DoesNotContain(Engine.AllObjects, o => o.name == "Striped Shirt");
        Assert.False(Find<MyCamera>().holdingObject);
    }

    [Fact]
    public void AtOneMinutePastSevenThePhoneRingsWithoutMonica()
    {
        game.Start("Chapter 2");
        // After 364.5 seconds both time lines have been said and the phone is ringing when Tab
        // takes it out.
        Do("wait 364.5", "key Tab");
        Assert.Contains("subtitle: It's almost seven. I need to hurry.", Output);
        Assert.Contains("subtitle: Seven already, and the room's still a mess.", Output);
        Phone phone = Find<Phone>();
        Assert.True(phone.ringing && phone.on);
        // Listen stays disabled at first and becomes usable one second later.
        Assert.False(phone.listenButton.interactable);
        Do("wait 1");
        Assert.True(phone.listenButton.interactable);
        Assert.False(Unlocked("MONICA"));
    }
}
