// What every chapter holds (the player, ChapterLogic, Decisions, the pause menu, the chapter panel),
// the room objects, the phone and the clock, and Chapter 1.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// The shared pieces that Chapter returns, so that each chapter method can wire its own logic to
/// them.
/// </summary>
public class ChapterParts
{
    public FirstPersonController player;
    public GameObject view;
    public ChapterLogic logic;
    public Decisions decisions;
    public ChapterPanel panel;
    /// <summary>
    /// The crosshair image object is also used as the Decisions FPS cursor and, through
    /// PhoneObject, as the phone's cursorFPS.
    /// </summary>
    public GameObject crosshair;
}

public static partial class Scenes
{
    /// <summary>
    /// Builds, in order, the first-person player with its camera, the ChapterLogic with voice and
    /// music, the four-answer Decisions, the options and the chapter panel. PhoneObject reads
    /// c.player and c.crosshair, so Chapter must run before it.
    /// </summary>
    static ChapterParts Chapter(int n, string title)
    {
        ChapterParts c = new ChapterParts();
        GameObject player = Obj("FPSController");
        c.player = player.AddComponent<FirstPersonController>();
        player.AddComponent<CharacterController>().radius = 0.5f;
        // The camera object is a child of the player at eye height 1.6.
        c.view = Obj("FirstPersonCharacter", player, y: 1.6f);
        c.view.AddComponent<Camera>();
        c.view.AddComponent<MyCamera>();

        GameObject logicObject = Obj("ChapterLogic");
        c.logic = logicObject.AddComponent<ChapterLogic>();
        c.logic.audioSource = Audio(logicObject);
        c.logic.subtitles = Text("Subtitles", "");
        // The voice clips are looked up by chapter number, for example "Chapter3" for n = 3.
        c.logic.audioClips = VoiceClips("Chapter" + n);
        // The music source sits on a child of the logic object and loops. Each chapter picks its
        // clip.
        c.logic.backgroundMusic = Audio(Obj("Background Music", logicObject), loop: true);

        GameObject decisionsObject = Obj("Decisions");
        Decisions d = c.decisions = decisionsObject.AddComponent<Decisions>();
        Text[] answers = new Text[4];
        Image[] backgrounds = new Image[4];
        // Four answer buttons, each with a semi-transparent background.
        for (int i = 0; i < 4; i++)
        {
            Text answer = answers[i] = Button("Answer" + (i + 1), "", null, decisionsObject).GetComponent<Text>();
            // The listener captures answer, which is declared inside the loop body, so each button
            // passes its own Text. Capturing i instead would read 4 after the loop ends.
            answer.GetComponent<Button>().onClick.AddListener(() => d.ProcessAnswer(answer));
            backgrounds[i] = Image("Background" + (i + 1), decisionsObject, color: new Color(0f, 0f, 0f, 0.6f));
            // The background gets a Button component but no listener.
            backgrounds[i].gameObject.AddComponent<Button>();
        }
        (d.answer1, d.answer2, d.answer3, d.answer4) = (answers[0], answers[1], answers[2], answers[3]);
        (d.background1, d.background2, d.background3, d.background4) = (backgrounds[0], backgrounds[1], backgrounds[2], backgrounds[3]);
        d.cursor = Texture();
        c.crosshair = d.cursorFPS = Image("Cursor").gameObject;

        GameObject optionsObject = Obj("Options");
        Options options = optionsObject.AddComponent<Options>();
        options.subtitles = Button("Subtitles", "", () => c.logic.SubtitlesToggle(1), optionsObject).gameObject;
        options.skippable = Button("Skippable", "", () => c.logic.SkippableToggle(1), optionsObject).gameObject;
        options.mouseX = Obj("Mouse X", optionsObject).AddComponent<Slider>();
        options.mouseY = Obj("Mouse Y", optionsObject).AddComponent<Slider>();
        // Both mouse sensitivity sliders start at 2.
        options.mouseX.value = options.mouseY.value = 2f;

        GameObject panelObject = Obj("ChapterPanel");
        c.panel = panelObject.AddComponent<ChapterPanel>();
        // The panel is black, with the chapter title as its text.
        c.panel.panel = Image("Panel", panelObject, color: Color.black);
        c.panel.chapterText = Text("Chapter Text", title, panelObject);
        return c;
    }

    // A thing in the room, with its two labels (children 0 and 1), its sounds and a box to select it by.
    public static RoomObject Room(string name, float x, float y, float z, string objectName = null, GameObject parent = null, int labels = 2)
    {
        GameObject go = Obj(name, parent, x, y, z);
        // A 0.6 cube collider is the box the thing is selected by.
        go.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        RoomObject ro = go.AddComponent<RoomObject>();
        // The label name can differ from the object name. For example, "Bedside Lamp 1" with
        // objectName "Bedside Lamp" gets labels "Bedside Lamp" and upsetName "Stupid Bedside
        // Lamp".
        ro.objectName = objectName ?? name;
        ro.upsetName = "Stupid " + ro.objectName;
        ro.audioSource = Audio(go);
        // The pick and put clips follow the object name, not objectName, for example "Bedside Lamp
        // 1 pick".
        ro.pickSound = Clip(name + " pick");
        ro.putSound = Clip(name + " put");
        ro.swoosh = Clip("swoosh");
        ro.outlineMaterial = Material("Outline", new Color(0f, 0f, 0f, 0f));
        // Even labels face forward and odd ones are turned 180° to be read from behind. With
        // labels = 4 the children are Label, Back Label, Label, Back Label.
        for (int i = 0; i < labels; i++)
        {
            GameObject label = Obj(i % 2 == 0 ? "Label" : "Back Label", go, y: 0.5f);
            if (i % 2 == 1) label.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            label.AddComponent<TextMesh>().text = ro.objectName;
            label.AddComponent<MeshRenderer>().sharedMaterial = Material("Label", Color.white);
        }
        // Children 0 and 1 are the first two labels only because the labels are the first children
        // added to the new object. This needs labels of at least 2.
        ro.frontSide = go.transform.GetChild(0).gameObject;
        ro.backSide = go.transform.GetChild(1).gameObject;
        return ro;
    }

    // Places the i-th of n things on a circle around the player's start.
    public static Vector3 Around(int i, int n, float radius = 2.5f, float y = 1f)
    {
        // The angle is the fraction i/n of a full turn, with x = r·sin and z = r·cos. For example,
        // i = 4 and n = 16 give π/2, which places the thing at (2.5, y, 0).
        double a = 2 * Math.PI * i / n;
        return new Vector3(radius * (float)Math.Sin(a), y, radius * (float)Math.Cos(a));
    }

    // The wall clock: a RoomObject "Clock" with its three arrows, starting at the given time.
    public static Clock WallClock(Vector3 at, float hour, float minute, float second)
    {
        // The clock is a full room thing, so its arrows come after its two labels, as children 2
        // to 4.
        RoomObject ro = Room("Clock", at.x, at.y, at.z);
        Clock clock = ro.gameObject.AddComponent<Clock>();
        clock.hourArrow = Obj("Hour Arrow", ro.gameObject);
        clock.minuteArrow = Obj("Minute Arrow", ro.gameObject);
        clock.secondArrow = Obj("Second Arrow", ro.gameObject);
        (clock.hour, clock.minute, clock.second) = (hour, minute, second);
        return clock;
    }

    // The phone, its screens and buttons, all hidden but its background; each chapter shows and wires its own.
    public static Phone PhoneObject(ChapterParts c)
    {
        GameObject go = Obj("Phone");
        Phone p = go.AddComponent<Phone>();
        Audio(go);
        p.phoneAnimator = go.AddComponent<Animator>();
        // The player and crosshair come from the ChapterParts built by Chapter.
        p.firstperson = c.player;
        p.cursor = Texture();
        p.cursorFPS = c.crosshair;
        p.buttonsChecklist = new List<Button>();
        (p.ringtone, p.beep, p.choice, p.sms) = (Clip("ringtone"), Clip("beep"), Clip("choice"), Clip("sms"));
        // The plain background is created active. Every screen, text and button after it starts
        // hidden.
        Image("Background", go);

        p.voicemailBackground = Image("Voicemail Background", go, false).gameObject;
        p.regularBackground = Image("Regular Background", go, false).gameObject;
        p.messageBackground = Image("Message Background", go, false).gameObject;
        p.callBackground = Image("Call Background", go, false).gameObject;
        p.textingBackground = Image("Texting Background", go, false).gameObject;
        p.message = Text("Message", "", go, false);
        p.callingScreen = Text("Calling Screen", "Calling Molly...", go, false).gameObject;

        p.optionsButtons = Obj("Message Options", go, active: false);
        Text("Choose Message", "What do you write?", p.optionsButtons);
        // Each option button passes its own kind to ChooseText, because the foreach variable is
        // fresh on each pass.
        foreach (string kind in new[] { "Angry", "Begging", "Passive-agressive", "Self-concious" })
            Button(kind, kind, () => p.ChooseText(kind), p.optionsButtons);

        p.datingAppButtons = Obj("Dating App", go, active: false);
        Button("Oval", "", null, p.datingAppButtons);
        Button("Like", "Like", () => p.DatingApp("Like"), p.datingAppButtons);
        Button("Dislike", "Dislike", () => p.DatingApp("Dislike"), p.datingAppButtons);
        Button("Back", "Back", p.TextAndCallOptions, p.datingAppButtons);
        p.girlDescription = Text("Girl Description", "", p.datingAppButtons);

        // These buttons have no action here. Each chapter adds its listeners and shows the ones it
        // needs.
        p.listenButton = Button("Listen", "Listen", null, go, false);
        p.cancelButton = Button("Cancel", "Cancel", null, go, false);
        p.callButton = Button("Call", "Call", null, go, false);
        p.textButton = Button("Text", "Text", null, go, false);
        p.readButton = Button("Read", "Read", null, go, false);
        p.openAppButton = Button("Open App", "Dating app", null, go, false);
        p.openAppMatchButton = Button("Open App Match", "Dating app (1)", null, go, false);
        p.startChatButton = Button("Start Chat", "Start chat", null, go, false);
        p.startChatText = Text("Start Chat Text", "Say hello", go, false).gameObject;
        p.textLastTimeButton = Button("Text Last Time", "Text", null, go, false);
        p.sendButtonText = Obj("Send Button Text", go, active: false);
        // The send button is active under a hidden holder, so showing sendButtonText is what shows
        // it.
        p.sendButton = Button("Send", "Send", null, p.sendButtonText);
        p.acceptLastTimeButton = Button("Accept", "Accept", null, go, false);
        p.backButton = Button("Back Button", "Back", null, go, false);
        p.datingBackbutton = Button("Dating Back", "Back", null, go, false);
        p.declineFakeButton = Button("Decline", "Decline", null, go, false);
        p.datingAppFakeButton = Button("Dating App Button", "Dating app", null, go, false);
        return p;
    }

    // ---- Chapter 1

    static void Chapter1()
    {
        ChapterParts c = Chapter(1, "Chapter One");
        Chapter1_logic logic = Obj("Chapter1_logic").AddComponent<Chapter1_logic>();
        logic.chapterPanel = c.panel;
        logic.gameCursor = c.crosshair;
        (logic.effect, logic.e_note2, logic.g_note, logic.e_note) = (Clip("effect"), Clip("e note 2"), Clip("g note"), Clip("e note"));
        (logic.e_low_note, logic.slide_down, logic.ambience, logic.prologue) = (Clip("e low note"), Clip("slide down"), Clip("ambience"), Clip("prologue"));
        // The room light sits under a hidden Lights group, so it stays off until the group is
        // activated.
        logic.lights = Obj("Lights", active: false);
        Obj("Room Light", logic.lights, y: 3f).AddComponent<Light>();

        // The three coloured woods are created once and shared by every Chair.
        Material blue = Material("Blue Wood", new Color(0.2f, 0.3f, 0.8f));
        Material green = Material("Green Wood", new Color(0.3f, 0.7f, 0.3f));
        Material dark = Material("Dark Wood", new Color(0.3f, 0.2f, 0.1f));
        // Builds a scaled object at z 2.5 with its own wood material. Each mesh path is walked
        // step by step, reusing existing children and creating missing ones.
        Chair Thing(string name, float scale, params string[] meshes)
        {
            GameObject go = Obj(name, z: 2.5f);
            go.transform.localScale = new Vector3(scale, scale, scale);
            go.AddComponent<MeshRenderer>().sharedMaterial = Material(name + " Wood", new Color(0.6f, 0.45f, 0.3f));
            foreach (string mesh in meshes)
            {
                GameObject part = go;
                foreach (string step in mesh.Split('/'))
                    part = part.transform.FindChild(step)?.gameObject ?? Obj(step, part);
                // Each path's last part gets the root's material, unless it already has a
                // renderer.
                if (part.GetComponent<MeshRenderer>() == null) part.AddComponent<MeshRenderer>().sharedMaterial = go.GetComponent<MeshRenderer>().sharedMaterial;
            }
            Chair chair = go.AddComponent<Chair>();
            (chair.blueWood, chair.greenWood, chair.darkWood) = (blue, green, dark);
            return chair;
        }
        logic.chair = Thing("Chair", 0.033f, "Seat", "Legs");
        logic.guitar = Thing("Guitar", 0.05f, "Model/Neck", "Model/Body/Front", "Model/Body/Back");
        logic.lamp = Thing("Lamp", 0.02f, "Shade", "Stand");

        RoomObject Abstract(string name, string objectName)
        {
            RoomObject ro = Room(name, 0f, 1f, 2.5f, objectName);
            ro.gameObject.SetActive(false);
            return ro;
        }
        logic.chair_abstract = Abstract("Chair Abstract", "Chair");
        logic.guitar_abstract = Abstract("Guitar Abstract", "Guitar");
        logic.lamp_abstract = Abstract("Lamp Abstract", "Lamp");
    }
}
