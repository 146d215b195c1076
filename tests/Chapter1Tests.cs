/*
 * Plays Chapter 1 through its questions with scripted clicks, then checks what the scene shows and
 * what MenuLogic records. Begin starts the scene and caches Chapter1_logic in chapter, which the
 * later waits read, so each test calls it first. Answer waits for Decisions.questionOn before
 * clicking, so a click lands only while a question is shown, whatever its timing. The tests cover
 * the chosen guitar into Chapter 2, a question left to time out, taking a thing without the phone,
 * and the scale and colour keys.
 */
using UnityEngine;
using Xunit;

public class Chapter1Tests : Play
{
    /// <summary>
    /// Null until Begin sets it, so any wait that reads it must come after Begin.
    /// </summary>
    Chapter1_logic chapter;

    void Begin()
    {
        game.Start("Chapter 1");
        chapter = Find<Chapter1_logic>();
    }

    void Answer(string button)
    {
        // Until allows 120 seconds of game time by default and fails with "timed out" if no
        // question appears.
        Until(() => Find<Decisions>().questionOn);
        Do("click " + button);
    }

    [Fact]
    public void Chapter1AsksItsQuestionsShowsTheChosenThingAndSavesTheAnswers()
    {
        Begin();
        // The four answers fill box, tii, thing and opinion in that order, as the final assertion
        // expects.
        Answer("Answer2");
        Answer("Answer1");
        Until(() => chapter.lights.activeSelf);
        Answer("Answer2");
        Until(() => chapter.guitar.transform.localScale.x > 0.08f);
        // This child path reaches the mesh whose material is cycled, so it must change if the
        // guitar's hierarchy does.
        MeshRenderer body = chapter.guitar.transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<MeshRenderer>();
        Until(() => body.sharedMaterial.name == "Blue Wood");
        // This wait starts only after Blue Wood was seen, so the test needs blue and then green,
        // in that order.
        Until(() => body.sharedMaterial.name == "Green Wood");
        Until(() => chapter.guitar_abstract.gameObject.activeSelf);
        Assert.False(chapter.guitar.gameObject.activeSelf);
        // The guitar first grew past 0.08 and has shrunk to at most 0.05 by the time the abstract
        // one replaces it.
        Assert.True(chapter.guitar.transform.localScale.x <= 0.05f);
        Answer("Answer1");
        Until(() => !chapter.lights.activeSelf);
        Assert.False(chapter.guitar_abstract.gameObject.activeSelf);
        Until(() => Scene == "Chapter 2");
        MenuLogic diary = Find<MenuLogic>();
        Assert.Equal(("Not really", "Thing-in-what?", "Guitar", "Sounds depressing"), (diary.box, diary.tii, diary.thing, diary.opinion));
        // The read methods return the same box and thing answers as the fields.
        Assert.Equal(("Not really", "Guitar"), (diary.ReadBoxAnswer(), diary.ReadObjectAnswer()));
    }

    [Fact]
    public void AnUnansweredQuestionTakesTheDefaultAndItsBackgroundsFitTheAnswers()
    {
        Begin();
        Decisions decisions = Find<Decisions>();
        Until(() => decisions.questionOn);
        // Widths for the first question's backgrounds; that question has no fourth answer.
        Assert.Equal(224f, decisions.background1.rectTransform.sizeDelta.x);
        Assert.Equal(204f, decisions.background3.rectTransform.sizeDelta.x);
        Assert.False(decisions.answer4.gameObject.activeSelf);
        // With no click in 7.6 seconds the question closes and box takes "...".
        Do("wait 7.6");
        Assert.Equal("...", decisions.box);
        Answer("Answer1");
        // The object question is recognised by its fourth answer reading "Lamp".
        Until(() => decisions.questionOn && decisions.answer4.text == "Lamp");
        Do("wait 7.6");
        // Letting the object question time out shows the chair and stores "..." as the thing.
        Until(() => chapter.chair.gameObject.activeSelf);
        Assert.Equal("...", decisions.thing);
        Assert.Equal("...", Find<MenuLogic>().ReadObjectAnswer());
    }

    [Fact]
    public void WithoutAPhoneASelectedTakeableThingIsTaken()
    {
        Begin();
        Answer("Answer1");
        Answer("Answer1");
        Answer("Answer2");
        Until(() => chapter.guitar_abstract.gameObject.activeSelf);
        // The abstract guitar is made takeable and given a SpriteRenderer before it is looked at;
        // with no phone out, the click should parent it to the camera.
        chapter.guitar_abstract.takeable = true;
        chapter.guitar_abstract.gameObject.AddComponent<SpriteRenderer>();
        Do("look Guitar Abstract", "click");
        Assert.Equal(Find<MyCamera>().transform, chapter.guitar_abstract.transform.parent);
    }

    [Fact]
    public void KeysGrowShrinkAndRecolourTheThing()
    {
        Begin();
        Answer("Answer1");
        Answer("Answer1");
        Answer("Answer4");
        Until(() => chapter.lamp.gameObject.activeSelf);
        // Key O grows the lamp by 0.1 per second for one frame. For example, a scale of 1 with a
        // deltaTime of 0.02 becomes 1.002, which is compared to five decimals.
        float scale = chapter.lamp.transform.localScale.x;
        Do("key O");
        Assert.Equal(scale + 0.1f * Time.deltaTime, chapter.lamp.transform.localScale.x, 5);
        Do("key I");
        Assert.Equal(scale, chapter.lamp.transform.localScale.x, 5);
        MeshRenderer lamp = chapter.lamp.GetComponent<MeshRenderer>();
        Do("key Q");
        Assert.Equal("Blue Wood", lamp.sharedMaterial.name);
        Do("key E");
        Assert.Equal("Green Wood", lamp.sharedMaterial.name);
        Do("key F");
        Assert.Equal("Dark Wood", lamp.sharedMaterial.name);
    }
}
