// Chapter 4 through the example: the whole job from the TV to the menu, then the rules it rests on.
using System.Linq;
using UnityEngine;
using Xunit;

public class Chapter4Tests : Play
{
    // Starts at the menu, sets what earlier chapters and runs left, and loads Chapter 4 as the game does.
    void Load(string objectAnswer, int guitar = 0)
    {
        game.Start("Menu");
        MenuLogic menu = Find<MenuLogic>();
        menu.WriteObjectAnswer(objectAnswer);
        menu.WriteGuitarValue(guitar);
        menu.LoadChapter(4);
        // Two frames run after LoadChapter, so the Chapter 4 objects can be found before the test
        // looks them up.
        game.Frame();
        game.Frame();
    }

    [Fact]
    public void HenryIsBuriedMollyCallsTheRoomTurnsToNothingAndTheCreditsLeadToTheMenu()
    {
        game.Start("Chapter 4");
        // This covers the TV, radio, feeding Henry, the bathroom, texting and the accepted call,
        // then six answers. Each wait is set to the dialogue before the next click.
        Do("wait 17.5", "look TV", "click", "look Radio", "click", "wait 6.5", "look Food Flakes", "click",
            "walk Fish Tank", "wait 10.5", "look Henry", "click",
            "walk Bathroom Door", "look Bathroom Door", "click", "look Toilet", "click", "wait 14",
            "key Tab", "click Text Last Time", "wait 1.5", "show", "click Send", "wait 5.5", "click Accept",
            "wait 4.5", "click Answer2", "wait 9.5", "click Answer1", "wait 4.5", "click Answer3",
            "wait 9.5", "click Answer2", "wait 4.5", "click Answer3", "wait 10.5", "click Answer1", "wait 45");
        Chapter4_logic logic = Find<Chapter4_logic>();
        // Clicking the TV switches its sprite to "TV Off", and clicking the radio mutes it.
        Assert.Equal("TV Off", logic.tv.GetComponent<SpriteRenderer>().sprite.name);
        Assert.True(Named("Radio").GetComponent<AudioSource>().mute);
        Assert.DoesNotContain(Engine.AllObjects, o => o.name == "Henry");
        Assert.Contains("text Message: Henry died.", Output);
        // Every listed room object has disappeared by the end of the call.
        Assert.All(logic.allObjects, ro => Assert.True(ro.disappeared));
        // No object answer was written, so the final thing is the chair, the same as for the "..."
        // answer below.
        Assert.Equal("Final Chair", logic.finalObject.name);

        // Clicking the chair fades its mesh to zero alpha and switches off its light before the
        // chapter title and dedication appear.
        Do("walk Final Chair", "click", "wait 12", "show", "wait 8", "show");
        Assert.True(Named("Final Chair Mesh").GetComponent<MeshRenderer>().material.color.a <= 0f);
        Assert.False(Named("Final Chair Light").GetComponent<Light>().enabled);
        Assert.Contains("text Chapter Text: Thing-in-Itself", Output);
        Assert.Contains("text Dedication:", Output);

        // The credits return to the menu within 35 seconds and unlock THING_IN_ITSELF.
        Do("wait 35");
        Assert.Equal("Menu", Scene);
        Assert.True(Unlocked("THING_IN_ITSELF"));
        MenuLogic diary = Find<MenuLogic>();
        Assert.Equal(("He was great", "...", "...", "All right"), (diary.thisisterrible, diary.trysomething, diary.memories, diary.allright));
    }

    [Theory]
    [InlineData("Guitar", "Final Guitar")]
    [InlineData("Lamp", "Final Lamp")]
    [InlineData("...", "Final Chair")]
    public void TheFinalThingIsTheOneChosenInChapter1(string answer, string final)
    {
        // Only the object answer varies here; the guitar value stays 0.
        Load(answer);
        GameObject finalObject = Find<Chapter4_logic>().finalObject;
        Assert.Equal(final, finalObject.name);
        // The chosen final thing exists but is inactive right after loading.
        Assert.False(finalObject.activeSelf);
    }

    [Theory]
    [InlineData("trysomething")]
    [InlineData("memories")]
    public void ARepeatedQuestionNoLongerOffersTheAnswersChosen(string question)
    {
        game.Start("Chapter 4");
        Decisions decisions = Find<Decisions>();
        decisions.AskQuestion(question);
        // The 4 second wait lets the question close before it is asked again.
        Do("click Answer1", "wait 4");
        decisions.AskQuestion(question);
        // The hidden Answer1 ignores the click, so Answer4 is the answer taken this time.
        Do("click Answer1", "click Answer4", "wait 4");
        decisions.AskQuestion(question);
        Assert.Contains("Answer1 is hidden", Output);
        // After Answer1 and Answer4 were each chosen once, only Answer2 and Answer3 remain shown.
        Assert.Equal(new[] { "Answer2", "Answer3" }, new[] { "Answer1", "Answer2", "Answer3", "Answer4" }.Where(n => Named(n).activeSelf));
    }

    // The guitar played while MenuLogic's guitar value is 2, and 27 things looked at (the guitar first).
    [Theory]
    [InlineData(2, 27, true)]
    [InlineData(1, 26, false)]
    public void HeartShapedBoxAndAllObjects(int guitar, int seen, bool unlocked)
    {
        // An empty object answer is written, and only the guitar value differs between rows.
        Load("", guitar);
        Do("wait 5.5", "look Guitar", "click");
        // Twenty-six names; with the guitar looked at first, they make the 27 of the first row.
        string[] things = "Radio,TV,TV Stand,Desk,Laptop,Mug,Desk Lamp,Trash Can,Bed,Pillow,Shelf 1,Shelf 2,Plant,Whiskey Bottle,Coat Rack,Clock,Poster,Window,Lamp,Bookcase,Notebook,Textbooks,Sketchbook,Bedside Lamp 1,Bedside Lamp 2,Wardrobe".Split(',');
        // seen - 1 names follow the guitar. For 27 that is all 26; for 26 it is 25, leaving
        // Wardrobe unseen.
        Do(things.Take(seen - 1).Select(t => "look " + t).ToArray());
        Assert.Equal(seen, Find<ChapterLogic>().finalAchievementObjects);
        Assert.Equal(unlocked, Unlocked("HEART_SHAPED_BOX"));
        Assert.Equal(unlocked, Unlocked("ALL_OBJECTS"));
        // Unlocking sets the stored guitar value to 3; otherwise it keeps the value Load wrote.
        Assert.Equal(unlocked ? 3 : guitar, Find<MenuLogic>().ReadGuitarValue());
    }
}
