// Builds each scene in code, the way the Unity scene holds it: the objects that the scripts find by
// name or type, their fields, and the button wiring. Blank placeholders stand in for the art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Length in seconds of every blank clip that Clip makes; with the stub AudioSource, a
    /// non-looping source reports isPlaying for this long after Play.
    /// </summary>
    public const float ClipLength = 2f;

    /// <summary>
    /// Builds a scene from its name. The names match the strings that MenuLogic.LoadChapter loads,
    /// so LoadChapter(0) gives "Menu" and LoadChapter(2) gives "Chapter 2"; a name with no case,
    /// such as "Chapter 5", throws.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "Menu": Menu(); break;
            case "Chapter 1": Chapter1(); break;
            case "Chapter 2": Chapter2(); break;
            case "Chapter 3": Chapter3(); break;
            case "Chapter 4": Chapter4(); break;
            case "Obvodex Menu": ObvodexMenu(); break;
            case "Obvodex's project": ObvodexProject(); break;
            case "Obvodex Thank you": ObvodexThankYou(); break;
            default: throw new ArgumentException("no scene " + name);
        }
    }

    // ---- placeholders and parts

    public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        // The parent is set before the position, so x, y and z are local to the parent: a spot
        // light made with z: -1 under an exhibit sits one unit from it along negative z.
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        // Deactivation comes last, after parenting and placement. Inactive objects are still
        // returned, so a script can hold them in a field and show them later, as with the settings
        // controls.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A blank mono clip at 44100 Hz with ClipLength * 44100 samples: 2 * 44100 = 88200 samples,
    /// and 88200 / 44100 gives a length of 2 seconds.
    /// </summary>
    public static AudioClip Clip(string name) => AudioClip.Create(name, (int)(ClipLength * 44100), 1, 44100, false);
    public static Sprite Sprite(string name) => new Sprite { name = name };
    public static Texture2D Texture() => new Texture2D(32, 32);
    /// <summary>
    /// Each call makes a new material; the six walls all share the one grayWallMaterial made in
    /// ObvodexProject.
    /// </summary>
    public static Material Material(string name, Color color) => new Material(Shader.Find("Standard")) { name = name, color = color };

    public static AudioSource Audio(GameObject go, AudioClip clip = null, bool play = false, bool loop = false)
    {
        AudioSource a = go.AddComponent<AudioSource>();
        a.clip = clip;
        a.loop = loop;
        if (play) a.Play();
        return a;
    }

    public static Text Text(string name, string text, GameObject parent = null, bool active = true)
    {
        Text t = Obj(name, parent, active: active).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, GameObject parent = null, bool active = true, Color? color = null)
    {
        Image i = Obj(name, parent, active: active).AddComponent<Image>();
        // A Color cannot be a constant default, so null stands for white.
        i.color = color ?? Color.white;
        return i;
    }

    public static Button Button(string name, string caption, UnityAction onClick, GameObject parent = null, bool active = true)
    {
        // The caption Text and the Button share one object, so callers can get the caption back
        // with GetComponent<Text>(), as ObvodexMenu does.
        Text t = Text(name, caption, parent, active);
        Button b = t.gameObject.AddComponent<Button>();
        // A null onClick gives a button with no listener.
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    // The voice clips of a chapter: one blank clip per Line_id of its XML.
    public static AudioClip[] VoiceClips(string chapter)
    {
        XmlDocument xml = new XmlDocument();
        // Reads Resources/<chapter>.xml next to the program; Load throws if the file is missing.
        xml.Load(Path.Combine(AppContext.BaseDirectory, "Resources", chapter + ".xml"));
        // Every Line_id element anywhere in the file counts, and Distinct drops repeated ids, so
        // the ids a, b, a give two clips, named a and b.
        return xml.SelectNodes("//Line_id").Cast<XmlNode>().Select(n => n.InnerText).Distinct().Select(Clip).ToArray();
    }

    // ---- Thing-in-Itself: the menu

    static void Menu()
    {
        MenuLogic menuLogic = Obj("MenuLogic").AddComponent<MenuLogic>();
        GameObject controller = Obj("MenuController");
        MenuController menuController = controller.AddComponent<MenuController>();
        // The menu music starts at once and loops; MenuController fades it out when its
        // musicFadeOut is set to -1.
        menuController.music = Audio(controller, Clip("menu music"), play: true, loop: true);

        GameObject disclaimerObject = Obj("Disclaimer");
        Disclaimer disclaimer = disclaimerObject.AddComponent<Disclaimer>();
        Audio(disclaimerObject, Clip("typing"));
        disclaimer.panel = Image("Disclaimer Panel", disclaimerObject, color: Color.black);
        disclaimer.disclaimerText = Text("Disclaimer Text", "", disclaimerObject);

        Credits credits = MenuCredits();

        GameObject settingsObject = Obj("Settings");
        Settings settings = settingsObject.AddComponent<Settings>();
        // Unlike the other settings parts, the panel has no parent, and it starts hidden.
        settings.mainPanel = Image("Settings Panel", null, false, Color.black);
        settings.mainMenuButton = Button("Main Menu", "Main Menu", settings.MainMenuHelper, settingsObject, false);
        GameObject list = Obj("Resolutions List", settingsObject, active: false);
        settings.availableResolutions = list.AddComponent<Dropdown>();
        // The dropdown's new index is dropped; ValueChanged takes no argument.
        settings.availableResolutions.onValueChanged.AddListener(v => settings.ValueChanged());
        settings.apply = Button("Apply", "Apply", settings.ApplyResolution, settingsObject, false);
        settings.choose = Text("Choose", "Choose the resolution", settingsObject, false);

        Resolutions resolutions = Obj("Resolutions").AddComponent<Resolutions>();
        // Resolutions gets the same Dropdown and Apply button as Settings, so both scripts work on
        // one pair of controls.
        resolutions.availableResolutions = settings.availableResolutions;
        resolutions.apply = settings.apply;
        Obj("SteamScript").AddComponent<SteamScript>();
        Obj("SteamManager").AddComponent<SteamManager>();

        Text("Title", "Thing-in-Itself");
        Button("Play", "Play", disclaimer.LaunchDisclaimer);
        Button("Credits", "Credits", credits.LaunchCredits);
        Button("Settings", "Settings", settings.LaunchSettingsHelper);
    }

    public static Credits MenuCredits()
    {
        GameObject go = Obj("Credits");
        Credits c = go.AddComponent<Credits>();
        c.panel = Image("Credits Panel", go, color: Color.black);
        c.logo = Image("Logo", go);
        c.logoText = Text("Logo Text", "Thing-in-Itself", go);
        c.creditsText = Text("Credits Text", "An interactive short story", go);
        c.tiiTeam = Text("Team", "The Thing-in-Itself team", go);
        c.creditsText2 = Text("Credits Text 2", "Writing, design and programming", go);
        c.cast = Text("Cast", "Cast", go);
        c.creditsText21 = Text("Credits Text 21", "Ted, Molly and Henry", go);
        c.creditsText31 = Text("Credits Text 31", "Music", go);
        c.creditsText32 = Text("Credits Text 32", "Sound", go);
        c.creditsText33 = Text("Credits Text 33", "Art", go);
        c.creditsText34 = Text("Credits Text 34", "Thank you for playing", go);
        c.creditsText41 = Text("Credits Text 41", "", go);
        c.creditsText42 = Text("Credits Text 42", "", go);
        return c;
    }

    // ---- the Obvodex exhibit

    static ObvodexTutorial Tutorial()
    {
        // Shared by the Obvodex menu and thank-you scenes; the cursor is a blank 32 by 32 texture.
        ObvodexTutorial tutorial = Obj("ObvodexTutorial").AddComponent<ObvodexTutorial>();
        tutorial.cursor = Texture();
        return tutorial;
    }

    static void ObvodexMenu()
    {
        ObvodexTutorial tutorial = Tutorial();
        // startButton holds the button's caption Text rather than the Button itself.
        tutorial.startButton = Button("Start", "Start", tutorial.ShowInstructions).GetComponent<Text>();
        tutorial.instructions = Text("Instructions", "Walk with the mouse and keys, press L to change the lights, click an exhibit to hear its song.", active: false);
        tutorial.enterButton = Button("Enter", "Enter the gallery", tutorial.EnterGallery, active: false).GetComponent<Text>();
        Button("Exit", "Exit", tutorial.ExitGame);
    }

    static void ObvodexProject()
    {
        GameObject player = Obj("FPSController");
        player.AddComponent<UnityStandardAssets.Characters.FirstPerson.FirstPersonController>();
        player.AddComponent<CharacterController>();
        // The camera sits in a child 1.6 units above the player's origin, the same height as the
        // exhibits.
        GameObject view = Obj("FirstPersonCharacter", player, y: 1.6f);
        view.AddComponent<Camera>();

        ObvodexLogic logic = Obj("ObvodexLogic").AddComponent<ObvodexLogic>();
        // ObvodexCamera goes on the camera's object, so its ray starts at the eye and follows the
        // view.
        logic.cameraX = view.AddComponent<ObvodexCamera>();
        logic.grayWallMaterial = Material("Gray Wall", new Color(0.5f, 0.5f, 0.5f));
        logic.whiteWallMaterial = Material("White Wall", Color.white);
        logic.lightsSound = Clip("lights");
        logic.bigLightsSound = Clip("big lights");
        for (int i = 0; i < 5; i++)
        {
            // The exhibits stand 72 degrees apart on a ring of radius 3.5, at angles 0.2π, 0.6π,
            // π, 1.4π and 1.8π, so exhibit 3 stands at (-3.5, 1.6, 0).
            float angle = (float)(Math.PI * (0.2 + 0.4 * i));
            GameObject e = Obj("Exhibit " + (i + 1), null, 3.5f * (float)Math.Cos(angle), 1.6f, 3.5f * (float)Math.Sin(angle));
            e.AddComponent<SpriteRenderer>().sprite = Sprite("Exhibit " + (i + 1));
            Exhibit exhibit = e.AddComponent<Exhibit>();
            exhibit.song = Clip("Song " + (i + 1));
            exhibit.audioSource = Audio(e);
            e.AddComponent<BoxCollider>();
            // Indices 0 to 4 are written here, so logic.exhibits and logic.lights need at least
            // five slots.
            logic.exhibits[i] = e;
            logic.lights[i] = Obj("Spot Light " + (i + 1), e, z: -1f);
            logic.lights[i].AddComponent<Light>();
        }
        // Six walls on a ring of radius 6, 60 degrees apart, all on the one gray material: wall 1
        // is at (6, 2, 0) and wall 2 at (3, 2, 5.2). logic.walls needs at least six slots.
        for (int i = 0; i < 6; i++)
            (logic.walls[i] = Obj("Wall " + (i + 1), null, 6f * (float)Math.Cos(i * Math.PI / 3), 2f, 6f * (float)Math.Sin(i * Math.PI / 3)))
                .AddComponent<MeshRenderer>().sharedMaterial = logic.grayWallMaterial;

        // The door stands at (0, 1, -5), inside the ring of walls. Its Exhibit gets no song or
        // audio source here, and its collider is a 3-unit trigger box.
        GameObject door = Obj("Exit Door", null, 0f, 1f, -5f);
        door.AddComponent<Door>();
        door.AddComponent<Exhibit>();
        BoxCollider box = door.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(3f, 3f, 3f);
    }

    static void ObvodexThankYou()
    {
        ObvodexTutorial tutorial = Tutorial();
        Text("Thank You", "Thank you for visiting Obvodex's exhibit.");
        Button("Back to Start", "Back to start", tutorial.GoToStart);
        Button("Exit", "Exit", tutorial.ExitGame);
    }
}
