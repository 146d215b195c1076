using UnityEngine;
using Xunit;

public class DialogueTests : Play
{
    ChapterLogic logic;
    Decisions decisions;

    void Begin(string scene)
    {
        game.Start(scene);
        logic = Find<ChapterLogic>();
        decisions = Find<Decisions>();
    }

    [Fact]
    public void LinesShowInTheSpeakersColourAndSkipOnlyWhenSkippable()
    {
        Begin("Chapter 1");
        Until(() => logic.lineId == "1.1.1");
        Assert.Contains("subtitle: Hello, Ted.", Output);
        // Channels are divided by 256, so grey 189 comes to about 0.738.
        Assert.Equal(new Color(189f / 256f, 189f / 256f, 189f / 256f), logic.subtitles.color);
        // Skippable is not on yet, so Space must leave 1.1.1 playing.
        Do("key Space");
        Assert.Equal("1.1.1", logic.lineId);

        // Escape opens the options, Skippable is toggled, and Escape closes them again.
        Do("key Escape", "click Skippable", "key Escape");
        Assert.True(logic.skippableStatus);
        Until(() => logic.lineId == "1.1.2");
        Do("key Return");
        // Return skips the line, so playback must stop within a tenth of a game second.
        Until(() => !logic.isPlaying, 0.1f);
        Until(() => decisions.questionOn);
        Do("click Answer1");
        Until(() => logic.lineId == "1.q1.a1.1");
        Assert.Equal(Color.white, logic.subtitles.color);
        Assert.Equal("ambience", logic.backgroundMusic.clip.name);
        // This is an exact float comparison: the fade must land on 0.2 within one second.
        Until(() => logic.backgroundMusic.volume == 0.2f, 1f);
    }

    [Fact]
    public void TheTwoLinesOfChapter4Chunk14CannotBeSkipped()
    {
        Begin("Chapter 4");
        Do("key Escape", "click Skippable", "key Escape");
        Assert.True(logic.skippableStatus);
        // The chunk is started directly, so the test need not play up to it.
        logic.ChunkPlayer("Chapter4/Chunk14");
        // Even with Skippable on, neither Space nor Return moves past these two lines.
        Do("wait 0.1", "key Space");
        Assert.Equal("4.14.1", logic.lineId);
        Until(() => logic.lineId == "4.14.2");
        Do("key Return");
        Assert.Equal("4.14.2", logic.lineId);
        Assert.True(logic.isPlaying);
    }

    [Fact]
    public void EscapePausesAndResumesButNotDuringAQuestion()
    {
        Begin("Chapter 1");
        Until(() => logic.isPlaying && logic.subtitles.text != "");
        Do("key Escape");
        Assert.True(logic.paused);
        // Pausing clears the subtitle and shows the options with the cursor.
        Assert.Equal("", logic.subtitles.text);
        Assert.True(logic.options.gameObject.activeSelf && Cursor.visible);
        Do("key Escape", "wait 1");
        Assert.False(logic.paused);
        Assert.False(logic.options.gameObject.activeSelf);

        Until(() => decisions.questionOn);
        // Escape is ignored while a question is open.
        Do("key Escape");
        Assert.False(logic.paused);
        Do("click Answer1");
        Until(() => decisions.questionOn);
        Do("click Answer1");
        Until(() => logic.isPlaying && !decisions.questionOn);
        // The Mouse X sensitivity set here is read back from the player's mouse look after the
        // next answer.
        Do("key Escape", "slider \"Mouse X\" 3", "key Escape", "wait 1");
        Assert.False(logic.paused);
        Until(() => Find<Chapter1_logic>().lights.activeSelf);
        Until(() => decisions.questionOn);
        Do("click Answer1");
        Assert.Equal(3f, decisions.firstperson.m_MouseLook.XSensitivity);
        Do("key Escape");
        Assert.True(logic.paused);
    }

    [Fact]
    public void SubtitlesAndSkippableToggleTogetherAndLastToTheNextChapter()
    {
        Begin("Chapter 1");
        Do("wait 1", "key Escape", "click Subtitles");
        Assert.False(logic.subtitles.gameObject.activeSelf);
        Assert.Equal("Subtitles: Off", logic.options.subtitles.GetComponent<UnityEngine.UI.Text>().text);
        Do("click Skippable");
        Assert.True(logic.subtitlesStatus && logic.skippableStatus);
        Assert.Equal("Skippable Dialogue: On", logic.options.skippable.GetComponent<UnityEngine.UI.Text>().text);
        Do("click Subtitles");
        // Skippable depends on subtitles: turning it on turns them on, and turning subtitles off
        // turns it off.
        Assert.False(logic.skippableStatus);
        Do("click Skippable");

        // The settings are read from the new chapter's ChapterLogic, so they must survive the
        // scene change.
        Find<MenuLogic>().LoadChapter(2);
        game.Frame();
        game.Frame();
        Assert.True(Find<ChapterLogic>().subtitlesStatus && Find<ChapterLogic>().skippableStatus);
    }
}
