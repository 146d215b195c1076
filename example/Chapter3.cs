// Chapter 3: the voicemail, the calls and the text to Molly, the room turning red, and the three ways
// out (the whiskey, the front door or coat rack, the dating app), with the phone wired to Chapter3_logic.
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public static partial class Scenes
{
    static void Chapter3()
    {
        ChapterParts c = Chapter(3, "Chapter Three");
        c.view.AddComponent<Fisheye>();
        Chapter3_logic logic = Obj("Chapter3_logic").AddComponent<Chapter3_logic>();
        logic.chapterPanel = c.panel;
        (logic.ambience, logic.pouring) = (Clip("ambience"), Clip("pouring"));
        (logic.regular, logic.voicemail, logic.angry) = (Clip("regular music"), Clip("voicemail music"), Clip("angry music"));
        logic.helpText = Text("Help Text", "Press Tab or the right mouse button to take out the phone", active: false);

        // The room, on a circle around the player: the three ways out (usable from the tutorial on), the lamps, the guitar, the clock.
        RoomObject Placed(string name, int i)
        {
            Vector3 at = Around(i, 8);
            return Room(name, at.x, at.y, at.z);
        }
        RoomObject whiskey = Placed("Whiskey", 0), door = Placed("Front Door", 1), rack = Placed("Coat Rack", 2);
        whiskey.gameObject.AddComponent<SpriteRenderer>().sprite = Sprite("Bottle Full");
        (logic.bottleHalf, logic.bottleQuarter, logic.bottleEmpty) = (Sprite("Bottle Half"), Sprite("Bottle Quarter"), Sprite("Bottle Empty"));
        whiskey.stillUsable = door.stillUsable = rack.stillUsable = false;
        (logic.whiskeyBottle, logic.frontDoor, logic.coatRack) = (whiskey.gameObject, door.gameObject, rack.gameObject);
        logic.roomObjects = new List<RoomObject> { whiskey, door, rack };
        logic.otherObjects = new List<RoomObject>();
        string[] lamps = { "Desk Lamp", "Bedside Lamp", "Lamp" };
        for (int i = 0; i < lamps.Length; i++)
        {
            RoomObject lamp = Placed(lamps[i], 3 + i);
            Obj("Light", lamp.gameObject, y: 0.3f).AddComponent<Light>();
            logic.otherObjects.Add(lamp);
        }
        logic.otherObjects.Add(logic.guitar = Placed("Guitar", 6));
        logic.clock = WallClock(Around(7, 8), 2, 35, 0);

        logic.extraRedLight = Obj("Extra Red Light", y: 3f).AddComponent<Light>();
        string[] reds = { "Walls", "Floor", "Bed", "Desk" };
        logic.objectsToTurnRed = new GameObject[reds.Length];
        for (int i = 0; i < reds.Length; i++)
        {
            logic.objectsToTurnRed[i] = Obj(reds[i]);
            logic.objectsToTurnRed[i].AddComponent<SpriteRenderer>().sprite = Sprite(reds[i]);
        }

        // The phone, showing the voicemail; its buttons call the phone and the chapter.
        Phone p = logic.phone = PhoneObject(c);
        p.voicemailBackground.SetActive(true);
        p.message.gameObject.SetActive(true);
        p.message.text = "1 new voicemail";
        p.listenButton.gameObject.SetActive(true);
        p.listenButton.onClick.AddListener(p.PlayMessage);
        p.callButton.onClick.AddListener(() => logic.ChatHelp(3));
        p.textButton.onClick.AddListener(() => logic.ChatHelp(4));
        p.sendButton.onClick.AddListener(p.SendAText);
        p.sendButton.interactable = false;
        p.backButton.onClick.AddListener(p.BackFromText);
        p.readButton.onClick.AddListener(p.PlayMessage);
        p.openAppButton.onClick.AddListener(p.OpenApp);
        p.openAppButton.interactable = false;
        p.openAppMatchButton.onClick.AddListener(p.PlayMessage);
        p.datingBackbutton.onClick.AddListener(p.TextAndCallOptions);
        p.startChatButton.onClick.AddListener(() => logic.ChatHelp(0));
    }
}
