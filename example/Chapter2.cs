// Chapter 2: Ted's room before seven. The things to tidy, the containers they go in, the lamps, the
// guitar, the clock and Henry stand around the player's start; then Molly calls on the phone.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Builds the room for Chapter 2 from the shared chapter parts, then attaches each piece of the
    /// room to its Chapter2_logic fields.
    /// </summary>
    static void Chapter2()
    {
        // Chapter(2, …) loads the voice clips of "Chapter2" and makes the player, the decisions,
        // the options and the black title panel.
        ChapterParts c = Chapter(2, "Chapter Two");
        Chapter2_logic logic = Obj("Chapter2_logic").AddComponent<Chapter2_logic>();
        logic.chapterPanel = c.panel;
        (logic.backgroundMusicNormal, logic.backgroundMusicDisappointed, logic.keysAndDoor) = (Clip("music normal"), Clip("music disappointed"), Clip("keys and door"));
        // The background music source is already set to loop by Chapter, so it needs only a clip,
        // a volume of 0.2 and Play.
        AudioSource music = c.logic.backgroundMusic;
        (music.clip, music.volume) = (logic.backgroundMusicNormal, 0.2f);
        music.Play();
        logic.objectSoundPlayer = Audio(logic.gameObject);
        logic.helpText = Text("Help Text", "Press Tab to take out the phone", active: false);
        logic.helpText2 = Text("Help Text 2", "Click on things to pick them up or use them");

        // Before the call the phone shows its regular background and the listen button, not yet usable.
        Phone phone = logic.phone = PhoneObject(c);
        phone.regularBackground.SetActive(true);
        phone.message.text = "Molly is calling";
        phone.listenButton.gameObject.SetActive(true);
        // The listen button is shown but can't be pressed, so AcceptCall can't run until something
        // sets it interactable.
        phone.listenButton.interactable = false;
        phone.listenButton.onClick.AddListener(phone.AcceptCall);

        // 22 is the number of Around slots this method takes: 6 containers, 11 room things, the
        // clock, 3 lamps and the guitar. Slot 0 sits at (0, 1, 2.5) and slot 11 at about (0, 1,
        // -2.5).
        const int n = 22;
        int slot = 0;
        RoomObject Thing(string name, bool takeable = false, bool container = false)
        {
            // Each call takes the next slot, so a thing's place depends on the order in which
            // Thing runs.
            Vector3 at = Around(slot++, n);
            RoomObject ro = Room(name, at.x, at.y, at.z);
            ro.takeable = takeable;
            if (takeable) ro.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite(name);
            // the containers are used only while the thing that goes in them is in hand
            (ro.isContainer, ro.stillUsable) = (container, !container);
            return ro;
        }
        RoomObject Lamp(string name, bool on)
        {
            RoomObject ro = Thing(name);
            Obj("Light", ro.gameObject, y: 0.3f).AddComponent<Light>().enabled = on;
            return ro;
        }

        RoomObject wardrobe = Thing("Wardrobe", container: true), trashCan = Thing("Trash Can", container: true);
        RoomObject bed = Thing("Bed", container: true), bookcase = Thing("Bookcase", container: true);
        RoomObject fishTank = Thing("Fish Tank", container: true), henry = logic.Henry = Thing("Henry");
        bookcase.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("Bookcase");
        logic.bookcaseFullSprite = Sprite("Bookcase Full");
        logic.messyBed = Obj("Messy Bed", bed.gameObject);
        logic.cleanBed = Obj("Clean Bed", bed.gameObject, active: false);
        logic.missingPillow = Obj("Missing Pillow", bed.gameObject, active: false);
        logic.foodFlakesLater = Obj("Food Flakes Later", fishTank.gameObject, active: false);

        // The Concat array is built before ToList enumerates the Select. Food Flakes Mess, Sheets
        // and Food Flakes therefore get slots 6 to 8, and the eight takeable things get slots 9 to
        // 16. The list itself still starts with Striped Shirt.
        logic.roomObjects = new[] { "Striped Shirt", "Pillow", "Wine Bottle", "Wine Bottle", "Whiskey Bottle", "Pizza Box", "Pizza Box", "Book Mess" }
            .Select(name => Thing(name, takeable: true))
            .Concat(new[] { Thing("Food Flakes Mess"), Thing("Sheets"), Thing("Food Flakes", takeable: true) }).ToList();
        // Last() is the takeable Food Flakes, which starts hidden.
        logic.foodFlakes = logic.roomObjects.Last().gameObject;
        logic.foodFlakes.SetActive(false);
        // Henry is in the container list but was made with container false, so he stays usable
        // from the start.
        logic.containerObjects = new[] { wardrobe, trashCan, bed, bookcase, fishTank, henry }.ToList();

        RoomObject clock = WallClock(Around(slot++, n), 6, 55, 0).GetComponent<RoomObject>();
        // The desk lamp and the lamp start lit and the bedside lamp starts dark. The lights array
        // keeps this order.
        RoomObject[] lamps = { Lamp("Desk Lamp", true), Lamp("Bedside Lamp", false), Lamp("Lamp", true) };
        logic.lights = lamps.Select(l => l.GetComponentInChildren<Light>()).ToArray();
        RoomObject guitar = Thing("Guitar");
        guitar.isVain = true;
        logic.otherObjects = new[] { clock, henry }.Concat(lamps).Append(guitar).ToList();
    }
}
