// Chapter 4: the room the morning after, with the TV and the radio on, Henry in his fish tank, the
// bathroom behind its door, the phone for the last text and call, and the three things that Chapter 1
// may leave at the end. Most things stand on two rings around the player's start (low and high, so
// that each is seen with nothing in between); the fish tank and the bathroom are farther off, each in
// a trigger box that the player enters by walking there. The final things stand in the middle.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    static void Chapter4()
    {
        ChapterParts c = Chapter(4, "Chapter Four");
        Chapter4_logic logic = Obj("Chapter4_logic").AddComponent<Chapter4_logic>();
        logic.chapterPanel = c.panel;
        logic.cursor = c.crosshair.GetComponent<Image>();
        logic.helpText = Text("Help Text", "Press Tab to take out the phone", active: false);
        logic.dedication = Text("Dedication", "For everyone who has lost a friend");
        logic.dedication.color = new Color(1f, 1f, 1f, 0f);
        logic.effectAudioSource = Audio(Obj("Effects"));
        logic.staticSound = Clip("static");
        (logic.melancholy, logic.ambience, logic.call2, logic.final, logic.final2) = (Clip("melancholy"), Clip("ambience"), Clip("call 2"), Clip("final"), Clip("final 2"));
        logic.tvOffSprite = Sprite("TV Off");
        logic.center = Obj("Center", y: 1f, active: false);
        logic.blocker = Obj("Blocker", active: false);
        logic.lights = new[] { Obj("Room Light", y: 3f).AddComponent<Light>() };
        MenuCredits();

        Phone p = logic.phone = PhoneObject(c);
        p.regularBackground.SetActive(true);
        foreach (Button b in new[] { p.callButton, p.textButton, p.datingAppFakeButton }) b.gameObject.SetActive(true);
        p.callButton.onClick.AddListener(() => logic.ChatHelp(0));
        p.textButton.onClick.AddListener(() => logic.ChatHelp(1));
        p.textLastTimeButton.onClick.AddListener(p.TypeTextLastTime);
        p.sendButton.onClick.AddListener(p.SendTextLastTime);
        p.backButton.onClick.AddListener(p.BackLastTime);
        p.acceptLastTimeButton.onClick.AddListener(p.FinalCallAccepted);

        // A thing with a mesh (or a sprite) that fades when the room turns to nothing.
        RoomObject Solid(RoomObject ro, bool sprite = false)
        {
            if (sprite) ro.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(ro.name);
            else ro.gameObject.AddComponent<MeshRenderer>().sharedMaterial = Material(ro.name, new Color(0.5f, 0.5f, 0.5f));
            return ro;
        }
        // Place 0-15 on the low ring (y 0.8), 16-31 on the high one (y 2.1).
        Dictionary<string, RoomObject> things = new Dictionary<string, RoomObject>();
        string[] places =
        {
            "TV Stand", "Radio", "Food Flakes", "Desk", "Laptop", "Mug", "Desk Lamp", "Trash Can",
            "Bed", "Pillow", "Shelf 1", "Shelf 2", "Guitar", "Plant", "Whiskey Bottle", "Coat Rack",
            "TV", "Clock", "Poster", "Window", "Lamp", "Bookcase", "Notebook", "Textbooks",
            "Sketchbook", "Bedside Lamp 1", "Bedside Lamp 2", "Wardrobe", "Front Door",
        };
        for (int i = 0; i < places.Length; i++)
        {
            string name = places[i];
            Vector3 at = Around(i % 16, 16, 2.5f, i < 16 ? 0.8f : 2.1f);
            if (name == "Clock") { things[name] = Solid(WallClock(at, 8f, 25f, 20f).GetComponent<RoomObject>()); continue; }
            string objectName = name.StartsWith("Bedside Lamp") ? "Bedside Lamp" : null;
            int labels = name == "Notebook" || name == "Sketchbook" ? 4 : 2;
            things[name] = Solid(Room(name, at.x, at.y, at.z, objectName, labels: labels), name == "TV" || name == "Food Flakes");
        }
        // The notebook's and sketchbook's upright labels (children 2 and 3) wait, hidden, for the end.
        foreach (string n in new[] { "Notebook", "Sketchbook" })
            for (int i = 2; i < 4; i++) things[n].transform.GetChild(i).gameObject.SetActive(false);
        Obj("Collider", things["Bed"].gameObject);
        Obj("Collider", things["TV Stand"].gameObject);
        string[] lamps = { "Desk Lamp", "Lamp", "Bedside Lamp 1", "Bedside Lamp 2" };
        logic.lights2 = lamps.Select(n => Obj("Light", things[n].gameObject, y: 0.3f).AddComponent<Light>()).ToArray();

        AudioSource radio = things["Radio"].audioSource;
        (radio.clip, radio.loop) = (Clip("radio"), true);
        radio.Play();
        RoomObject tv = logic.tv = things["TV"];
        (tv.audioSource.clip, tv.audioSource.loop) = (Clip("TV news"), true);
        tv.audioSource.Play();
        RoomObject flakes = logic.foodFlakesCan = things["Food Flakes"];
        flakes.takeable = flakes.stillUsable = false;

        // The fish tank, with Henry inside its box, and the bathroom, farther off.
        RoomObject fishTank = Solid(Room("Fish Tank", 0f, 1f, -5f));
        logic.fishTank = fishTank.gameObject;
        RoomObject henry = logic.Henry = Solid(Room("Henry", 0f, 0f, 0f, parent: fishTank.gameObject), sprite: true);
        henry.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        henry.gameObject.AddComponent<Animator>().SetBool("alive", true);
        henry.stillUsable = false;
        RoomObject dropped = Solid(Room("Dropped Food Flakes", 0.6f, 0.05f, -4.4f));
        logic.droppedFoodFlakes = dropped.gameObject;
        RoomObject door = logic.bathroomDoor = Solid(Room("Bathroom Door", 5f, 1f, 0f));
        RoomObject toilet = logic.toilet = Solid(Room("Toilet", 5.8f, 0.8f, -1.2f));
        door.isContainer = toilet.isContainer = true;
        void Area(string name, Vector3 at, Vector3 size)
        {
            GameObject go = Obj(name, null, at.x, at.y, at.z);
            BoxCollider box = go.AddComponent<BoxCollider>();
            (box.isTrigger, box.size) = (true, size);
            go.AddComponent<AreaCollider>();
        }
        Area("FishAreaCollider", new Vector3(0f, 1f, -5f), new Vector3(3f, 2f, 3f));
        Area("BathroomAreaCollider", new Vector3(6f, 1f, -0.5f), new Vector3(3.6f, 2f, 3f));
        RoomObject carpet = Solid(Room("Carpet", 0f, 0f, 2f));

        logic.roomObjects = new List<RoomObject> { things["Radio"], flakes, tv, henry, things["Guitar"] };
        logic.roomObjects.AddRange(lamps.Select(n => things[n]));
        logic.containerObjects = new List<RoomObject> { door, toilet };
        // What turns to nothing, in turn (Notebook, the bedside lamps, TV and Carpet take their neighbours along).
        logic.allObjects = new[]
        {
            "Mug", "Whiskey Bottle", "Radio", "Laptop", "Notebook", "Poster", "Plant", "Guitar", "Clock", "TV",
            "Desk Lamp", "Lamp", "Bedside Lamp 1", "Bedside Lamp 2", "Pillow", "Bed", "Desk", "Bookcase",
            "Trash Can", "Coat Rack", "Wardrobe", "Window", "Front Door",
        }.Select(n => things[n]).Concat(new[] { fishTank, door, carpet }).ToList();

        // The thing that Chapter 1 leaves: its mesh is a child, so that only the mesh takes the "Done" tag
        // while fading and the thing keeps its "Final" tag (a slow fade, its light left on).
        GameObject Final(string name, string thing)
        {
            GameObject go = Room(name, 0f, 1f, 0f, thing).gameObject;
            go.tag = "Final";
            go.AddComponent<FinalObject>();
            Obj(name + " Mesh", go).AddComponent<MeshRenderer>().sharedMaterial = Material(thing + " Wood", new Color(0.6f, 0.45f, 0.3f));
            Obj(name + " Light", go, y: 1.5f).AddComponent<Light>();
            go.SetActive(false);
            return go;
        }
        logic.possibleFinalObjects = new[] { Final("Final Guitar", "Guitar"), Final("Final Chair", "Chair"), Final("Final Lamp", "Lamp") };
        toilet.gameObject.SetActive(false);
        dropped.gameObject.SetActive(false);
    }
}
