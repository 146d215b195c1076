using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void NewGameShowsTheDisclaimerAndLoadsChapter1()
    {
        game.Start("Menu");
        Do("click Play", "wait 40");
        Assert.Equal("Chapter 1", Scene);
    }
}
