/*
 * Drives the exhibition scenes: the menu, where Enter is hidden until Start shows the
 * instructions, and the walk through the gallery to the exit and back. It also drives the
 * gallery's lighting and music. Sound names the clip of the last "One shot audio" object in
 * Engine.AllObjects, which tells which lighting step played.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ExhibitTests : Play
{
    static string Sound() => Engine.AllObjects.Last(o => o.name == "One shot audio").GetComponent<AudioSource>().clip.name;

    [Fact]
    public void StartShowsTheInstructionsEnterOpensTheGalleryExitQuits()
    {
        game.Start("Obvodex Menu");
        Do("click Enter");
        Assert.Contains("Enter is hidden", Output);
        Do("click Start", "show");
        Assert.Contains("text Instructions:", Output);
        Assert.False(Named("Start").activeSelf);
        Do("click Enter");
        Assert.Equal("Obvodex's project", Scene);
        Do("walk \"Exit Door\"");
        Assert.Equal("Obvodex Thank you", Scene);
        Do("click \"Back to Start\"");
        Assert.Equal("Obvodex Menu", Scene);
        Assert.False(game.quit);
        Assert.False(game.Run("click Exit"));
    }

    [Fact]
    public void LCyclesTheLightingAndAClickPlaysOrPausesTheSongInView()
    {
        game.Start("Obvodex's project");
        ObvodexLogic gallery = Find<ObvodexLogic>();
        SpriteRenderer picture = gallery.exhibits[1].GetComponent<SpriteRenderer>();
        // Key L steps through three states. The first fades the pictures out, sets gray walls and
        // turns the lights off. The second sets white walls and white ambient light. The third
        // returns to gray walls with the lights on and the pictures showing.
        Do("key L");
        Assert.Equal((0f, "Gray Wall", false), (picture.color.a, gallery.walls[0].GetComponent<MeshRenderer>().sharedMaterial.name, gallery.lights[0].activeSelf));
        Assert.Equal("lights", Sound());
        Do("key L");
        Assert.Equal(("White Wall", false, Color.white), (gallery.walls[0].GetComponent<MeshRenderer>().sharedMaterial.name, gallery.lights[0].activeSelf, RenderSettings.ambientLight));
        Assert.Equal("big lights", Sound());
        Do("key L");
        Assert.Equal(("Gray Wall", true), (gallery.walls[0].GetComponent<MeshRenderer>().sharedMaterial.name, gallery.lights[0].activeSelf));
        Assert.True(picture.color.a > 0f);

        AudioSource song = gallery.exhibits[1].GetComponent<AudioSource>();
        // Clicking the exhibit in view starts its song, and clicking again pauses it.
        Do("look \"Exhibit 2\"", "click");
        Assert.True(song.isPlaying);
        Do("click");
        Assert.False(song.isPlaying);
        // Clicking a wall clears cameraX.exhibit, and the song stays stopped.
        Do("look \"Wall 1\"", "click");
        Assert.Null(gallery.cameraX.exhibit);
        Assert.False(song.isPlaying);
    }
}
