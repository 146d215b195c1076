/*
 * Runs a scripted, story-driven chapter: Start loads the chapter text into ChapterLogic, picks the
 * closing object from a stored menu answer, and starts LaunchChapter. LaunchChapter is one long
 * coroutine that plays audio chunks in order and, between them, waits on flags, clicks and
 * answers. Update polls the toProcess flags on roomObjects and containerObjects each frame and
 * routes them to ProcessObject or ProcessContainer. Those methods set the flags the coroutine
 * waits on (tvOn, holdingHenry, doorOpen, buried), while currentObject records what is held so
 * Update knows how to route the next click. The sequence ends by making the room vanish through
 * Nothing, revealing the final object, rolling credits and copying the player's answers into
 * MenuLogic.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Chapter4_logic : MonoBehaviour
{
    /// <summary>
    /// Scene services found once in Start with FindObjectOfType. Only menuLogic is ever
    /// null-checked, so the other three must be present in the scene.
    /// </summary>
    ChapterLogic logic;
    MenuLogic menuLogic;
    Decisions decisions;
    Credits credits;
    public Text dedication;

    MyCamera myCamera;

    public FirstPersonController firstperson;
    public ChapterPanel chapterPanel;
    public Phone phone;
    /// <summary>
    /// Update scans roomObjects for pickup clicks and containerObjects for clicks that act on a
    /// held object. allObjects is walked by Nothing and by the label-clearing loop near the end of
    /// LaunchChapter.
    /// </summary>
    public List<RoomObject> roomObjects;
    public List<RoomObject> containerObjects;
    public List<RoomObject> allObjects;

    public AudioSource effectAudioSource;
    public AudioClip staticSound;

    /// <summary>
    /// Progress flags set by the object handlers and polled by the WaitUntil steps of
    /// LaunchChapter.
    /// </summary>
    public bool tvOn = true;
    public bool nearFishTank = false;
    public bool holdingHenry = false;
    public bool buried = false;
    public bool doorOpen = false;
    public Sprite tvOffSprite;

    /// <summary>
    /// The object being handled or carried. While it is non-null, Update routes container clicks to
    /// ProcessContainer and picks up no other room object.
    /// </summary>
    public RoomObject currentObject;
    public RoomObject foodFlakesCan;
    public RoomObject Henry;
    public RoomObject bathroomDoor;
    public RoomObject tv;
    public GameObject droppedFoodFlakes;
    public GameObject fishTank;
    public Clock clock;
    public RoomObject toilet;
    public Text helpText;
    /// <summary>
    /// Set by Nothing once every object has vanished; LaunchChapter waits on it.
    /// </summary>
    bool nothingLeft = false;

    TextAsset chapter4;

    /// <summary>
    /// While true, Update ignores the phone toggle keys. It starts true, so the phone cannot be
    /// opened during the opening title card.
    /// </summary>
    public bool noPhoneSequence = true;

    public GameObject center;
    public GameObject blocker;
    public AudioClip melancholy;
    public AudioClip ambience;
    public AudioClip call2;
    public AudioClip final;
    public AudioClip final2;

    /// <summary>
    /// Start chooses one entry: index 2 for the answer "Lamp", 0 for "Guitar", and 1 otherwise.
    /// </summary>
    public GameObject[] possibleFinalObjects;
    public GameObject finalObject;

    /// <summary>
    /// Once true, Update calls LightsOut every frame.
    /// </summary>
    bool lightsOut = false;
    public Image cursor;

    /// <summary>
    /// lights are dimmed by LightsOut; lights2 are checked by CheckLights for the illumination
    /// achievement.
    /// </summary>
    public Light[] lights;
    public Light[] lights2;

    public bool playedGuitar = false;
    public bool allObjectsSoFar = false;

    public int achievementScore = 0;

    // Use this for initialization
    void Start()
    {
        credits = FindObjectOfType<Credits>();
        logic = FindObjectOfType<ChapterLogic>();
        // The loaded text asset is handed to ChapterLogic before the chapter coroutine starts its
        // chunks.
        chapter4 = (TextAsset)Resources.Load("Chapter4");
        logic.LoadChapter(chapter4);

        decisions = FindObjectOfType<Decisions>();
        myCamera = FindObjectOfType<MyCamera>();
        clock = FindObjectOfType<Clock>();
        menuLogic = FindObjectOfType<MenuLogic>();
        // With no MenuLogic in the scene, the default final object at index 1 is used.
        if (menuLogic != null)
        {
            string finalAnswer = menuLogic.ReadObjectAnswer();
            // Example: a stored answer of "Guitar" selects possibleFinalObjects[0]. Any other
            // string, including one that is neither "Lamp" nor "Guitar", falls through to index 1.
            if (finalAnswer == "Lamp")
            {
                finalObject = possibleFinalObjects[2];
            }
            else if (finalAnswer == "Guitar")
            {
                finalObject = possibleFinalObjects[0];
            }
            else
            {
                finalObject = possibleFinalObjects[1];
            }
        }
        else
        {
            finalObject = possibleFinalObjects[1];
        }
        firstperson = FindObjectOfType<FirstPersonController>();
        decisions.MouseZero();

        // Only an exact stored value of 2 sets the flag.
        if (menuLogic != null && menuLogic.ReadAllObjectsValue() == 2f)
        {
            allObjectsSoFar = true;
        }

        // Started last, so every reference found above is set before the first chunk plays.
        StartCoroutine(LaunchChapter());
    }

    #region FINAL_FUNCTIONS
    /// <summary>
    /// Matches on the GameObject name, not on objectName, and updates every match in the scene.
    /// True marks the object as key, fades its label in and turns on both label sides. False only
    /// fades the label out and leaves the sides active. Each call searches the whole scene, so it
    /// is used only at sequence steps, never per frame.
    /// </summary>
    void MakeKeyObject(string s, bool t)
    {
        RoomObject[] objects = FindObjectsOfType<RoomObject>();
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].name == s)
            {
                objects[i].keyObject = t;
                if (t)
                {
                    objects[i].textFadeIn = 1.0f;
                    objects[i].frontSide.SetActive(true);
                    objects[i].backSide.SetActive(true);
                }
                else
                {
                    objects[i].textFadeIn = -1.0f;
                }
            }
        }
    }

    /// <summary>
    /// The achievement unlocks only when every light in lights2 is enabled. An empty array leaves
    /// allOn true, so it would unlock on the first lamp toggle.
    /// </summary>
    void CheckLights()
    {
        bool allOn = true;
        for(int i = 0; i < lights2.Length; i++)
        {
            if (lights2[i].enabled == false)
            {
                allOn = false;
            }
        }
        if (allOn)
        {
            logic.UnlockAchievementHelper("EVERYTHING_IS_ILLUMINATED");
        }
    }

    /// <summary>
    /// Dispatches on objectName, and each branch clears toProcess so Update does not handle the
    /// same click again. Branches that null currentObject act as one-shot interactions. Food Flakes
    /// and Henry keep currentObject set when takeable, so the object stays held and the next clicks
    /// go to ProcessContainer.
    /// </summary>
    void ProcessObject(RoomObject ro)
    {
        if (ro.objectName == "Radio")
        {
            ro.toProcess = false;
            currentObject = null;
            AudioSource radio = ro.GetComponent<AudioSource>();
            // Each click flips the radio's mute state.
            if (radio.mute)
            {
                radio.mute = false;
            }
            else
            {
                radio.mute = true;
            }
            
        }

        if (ro.objectName == "Food Flakes")
        {
            ro.toProcess = false;

            // Before LaunchChapter makes the flakes takeable, a click releases them at once and
            // nothing else happens.
            if (!ro.takeable)
            {
                currentObject = null;
            }
            else
            {
                ro.audioSource.clip = ro.pickSound;
                ro.audioSource.Play();
            }
        }

        if (ro.objectName == "TV")
        {
            ro.toProcess = false;
            // The TV can only be switched off. Once tvOn is false, later clicks just release it.
            if(tvOn == true)
            {
                ro.keyObject = false;
                ro.audioSource.Stop();
                ro.audioSource.loop = false;
                ro.audioSource.clip = ro.putSound;
                ro.audioSource.Play();
                ro.stillUsable = false;
                // Full volume with spatialBlend 0 plays the switch-off sound as 2D audio, ignoring
                // the listener's distance.
                ro.audioSource.volume = 1.0f;
                ro.audioSource.spatialBlend = 0.0f;
                ro.GetComponent<SpriteRenderer>().sprite = tvOffSprite;
                tvOn = false;
            }
            
            currentObject = null;
        }

        if (ro.objectName == "Henry")
        {
            ro.toProcess = false;
            if (!ro.takeable)
            {
                currentObject = null;
            }
            else
            {
                Henry.audioSource.clip = Henry.pickSound;
                Henry.audioSource.Play();
                holdingHenry = true;
                // The blocker stays active while Henry is carried. LaunchChapter deactivates it
                // after the burial.
                blocker.SetActive(true);
            }
        }

        if (ro.objectName == "Guitar")
        {
            ro.toProcess = false;
            ro.audioSource.clip = ro.pickSound;
            ro.audioSource.Play();
            // The achievement check runs only on the first play in this chapter. It unlocks only
            // when the stored guitar value is exactly 2, then writes 3 so later reads no longer
            // match.
            if (!playedGuitar)
            {
                playedGuitar = true;
                if (menuLogic != null)
                {
                    if (menuLogic.ReadGuitarValue() == 2f)
                    {
                        menuLogic.WriteGuitarValue(3);
                        logic.UnlockAchievementHelper("HEART_SHAPED_BOX");
                    }
                }
                
            }
            currentObject = null;
        }

        if (ro.objectName == "Desk Lamp" || ro.objectName == "Bedside Lamp" || ro.objectName == "Lamp")
        {
            ro.toProcess = false;
            ro.audioSource.clip = ro.pickSound;
            ro.audioSource.Play();
                // Expects a Light on the lamp or one of its children. The toggle runs before
                // CheckLights, so the check sees the new state.
                Light tempLight = ro.GetComponentInChildren<Light>();
            tempLight.enabled = !tempLight.enabled;
            CheckLights();
            currentObject = null;
        }

    }

    /// <summary>
    /// Started by ProcessContainer when Henry is put into the toilet. Henry is removed from
    /// roomObjects before being destroyed, so Update never polls a destroyed object. buried is set
    /// only after the toilet sound finishes, and LaunchChapter waits on that flag to close the
    /// door.
    /// </summary>
    IEnumerator FishFuneral(RoomObject current)
    {
        logic.ChunkPlayer("Chapter4/Chunk17");

        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(0.5f);

        roomObjects.Remove(current);
        currentObject = null;
        Destroy(current.gameObject);

        yield return new WaitForSeconds(0.5f);

        myCamera.holdingObject = false;

        toilet.audioSource.clip = toilet.putSound;
        toilet.audioSource.Play();

        yield return new WaitUntil(() => toilet.audioSource.isPlaying == false);
        buried = true;
        holdingHenry = false;
    }

    /// <summary>
    /// Makes the room vanish one object at a time, in allObjects order. loopCount rises with every
    /// object started, so each TurnToNothing call gets a larger value. Example: after two plain
    /// objects (1 and 2), the Notebook entry gives Textbooks 3, Notebook 4 and Sketchbook 5, and
    /// loopCount becomes 6. Each iteration waits only for the list entry's disappeared flag.
    /// Companion objects found by GameObject.Find are started alongside it but not waited on, and
    /// they must exist and be active under those exact names.
    /// </summary>
    IEnumerator Nothing()
    {
        center.SetActive(true);
        tv.audioSource.loop = false;
        tv.audioSource.clip = null;
        tv.audioSource.spatialBlend = 0;
        tv.audioSource.volume = 1;

        if (phone.on)
        {
            phone.DropPhone();
        }

        int loopCount = 1;
        for (int i = 0; i < allObjects.Count; i++)
        {
            if (allObjects[i].name != "Notebook" &&
               allObjects[i].name != "Bedside Lamp 1" &&
               allObjects[i].name != "Bedside Lamp 2" &&
               allObjects[i].name != "TV" &&
               allObjects[i].name != "Carpet")
            {
                // Only plain objects are marked unusable here. The five special entries keep their
                // stillUsable value.
                allObjects[i].stillUsable = false;
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount));
                loopCount++;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            } else if (allObjects[i].name == "Notebook") { //2 main objects on one shelf
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount + 1));
                StartCoroutine(GameObject.Find("Textbooks").GetComponent<RoomObject>().TurnToNothing(loopCount));
                StartCoroutine(GameObject.Find("Sketchbook").GetComponent<RoomObject>().TurnToNothing(loopCount + 2));
                loopCount += 3;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            } else if (allObjects[i].name == "Bedside Lamp 1") {
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount));
                StartCoroutine(GameObject.Find("Shelf 1").GetComponent<RoomObject>().TurnToNothing(loopCount+1));
                loopCount += 2;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            } else if (allObjects[i].name == "Bedside Lamp 2") {
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount));
                StartCoroutine(GameObject.Find("Shelf 2").GetComponent<RoomObject>().TurnToNothing(loopCount + 1));
                loopCount += 2;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            } else if (allObjects[i].name == "TV") {
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount));
                StartCoroutine(GameObject.Find("TV Stand").GetComponent<RoomObject>().TurnToNothing(loopCount + 1));
                loopCount += 2;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            } else if (allObjects[i].name == "Carpet") {
                myCamera.item = allObjects[i].gameObject;
                StartCoroutine(allObjects[i].TurnToNothing(loopCount));
                StartCoroutine(GameObject.Find("Dropped Food Flakes").GetComponent<RoomObject>().TurnToNothing(loopCount + 1));
                loopCount += 2;

                yield return new WaitUntil(() => allObjects[i].disappeared == true);
            }
            // Bed and TV Stand are also blocked physically by disabling a child named "Collider".
            if(allObjects[i].name == "Bed" || allObjects[i].name == "TV Stand")
            {
                allObjects[i].transform.FindChild("Collider").gameObject.SetActive(false); //disable all func
            }
        }
        // The one-second pause lets the last fade settle before LaunchChapter moves on.
        yield return new WaitForSeconds(1.0f);
        nothingLeft = true;
    }
    #endregion
    #region PROCESSES
    /// <summary>
    /// Called by Update for each container flagged while an object is held. toProcess is cleared at
    /// the end in every case, so a click that matches no rule is simply consumed.
    /// </summary>
    void ProcessContainer(RoomObject current, RoomObject container)
    {

        // The burial can happen only once, because stillUsable is cleared. WalkValue(0) stays in
        // force until LaunchChapter passes 3.2 after buried is set.
        if (container.objectName == "Toilet" && current.objectName == "Henry" && toilet.stillUsable == true)
        {
            MakeKeyObject("Toilet", false);
            toilet.stillUsable = false;
            decisions.WalkValue(0.0f);
            StartCoroutine(FishFuneral(current));
        }
        // The door opens only while Henry is carried and the door is shut. It reveals the toilet,
        // moves the key marker from door to toilet, and turns the door -140 degrees about Y.
        // LaunchChapter later resets its rotation to zero.
        if (container.objectName == "Bathroom Door" && holdingHenry && doorOpen == false)
        {
            doorOpen = true;
            toilet.gameObject.SetActive(true);
            MakeKeyObject("Toilet", true);
            bathroomDoor.audioSource.clip = bathroomDoor.pickSound;
            bathroomDoor.audioSource.Play();
            MakeKeyObject("Bathroom Door", false);
            container.transform.Rotate(new Vector3(0, -140.0f, 0));
            container.UpdateOutline();
            bathroomDoor.stillUsable = false;
        }

        container.toProcess = false;
    }

    IEnumerator LaunchChapter()
    {
        // Title card: text fades in, and after 5 s the panel and text fade out. The story then
        // waits until the game is unpaused.
        chapterPanel.TextFadeIn();

        yield return new WaitForSeconds(5.0f);
        chapterPanel.FadeIn();
        chapterPanel.TextFadeOut();

        yield return new WaitUntil(() => logic.paused == false);

        decisions.MouseSensitivitySetCurrent();

        noPhoneSequence = false;

        yield return new WaitForSeconds(3.0f);
        logic.ChunkPlayer("Chapter4/Chunk1");

        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(1.0f);

        logic.ChunkPlayer("Chapter4/Chunk1x");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // The TV is marked as key only if it is still on. The next step moves on when the TV is
        // switched off or the clock reaches minute 26, whichever comes first.
        if (tvOn == true)
        {
            MakeKeyObject("TV", true);
        }

        yield return new WaitUntil(() => tvOn == false || clock.minute == 26);
        MakeKeyObject("TV", false);

        yield return new WaitForSeconds(2.0f);

        logic.ChunkPlayer("Chapter4/Chunk4");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // Makes the flakes takeable; the following wait ends once ProcessObject has kept them as
        // currentObject.
        foodFlakesCan.takeable = true;
        foodFlakesCan.stillUsable = true;
        MakeKeyObject("Food Flakes", true);

        yield return new WaitUntil(() => currentObject != null && currentObject.objectName == "Food Flakes");

        Henry.GetComponent<Animator>().SetBool("alive", false);

        yield return new WaitUntil(() => nearFishTank == true);

        // The phone is locked during this scene. The held flakes are destroyed through
        // currentObject, so this assumes the player still holds them. Henry is detached from his
        // parent so he can be moved independently.
        noPhoneSequence = true;
        MakeKeyObject("Henry", true);
        myCamera.holdingObject = false;

        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, melancholy, 0.2f, 0.25f));
        logic.ChunkPlayer("Chapter4/Chunk5");

        Destroy(currentObject.gameObject);
        currentObject = null;
        droppedFoodFlakes.SetActive(true);
        Henry.GetComponent<Animator>().enabled = false;
        Henry.transform.parent = null;

        // The tank is moved to layer 8 and its labels blanked. Both are restored once Henry has
        // been picked up.
        fishTank.layer = 8;
        foreach (TextMesh tm in fishTank.GetComponentsInChildren<TextMesh>())
        {
            tm.text = "";
        }
        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(2.0f);

        logic.ChunkPlayer("Chapter4/Chunk6");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // The tank becomes unusable and Henry becomes takeable. The wait ends when ProcessObject
        // sets holdingHenry.
        fishTank.GetComponent<RoomObject>().stillUsable = false;
        Henry.stillUsable = true;
        Henry.takeable = true;

        yield return new WaitUntil(() => holdingHenry == true);

        fishTank.layer = 0;
        foreach (TextMesh tm in fishTank.GetComponentsInChildren<TextMesh>())
        {
            tm.text = "Fish Tank\n(that she tapped slightly\nwhile talking with Henry)";
        }
        // Reorients the carried sprite: it rotates 90 degrees, and a scale of -0.3 on Y flips it.
        // Its first two children are shifted and counter-rotated, then the outline is rebuilt for
        // the new pose.
        Henry.GetComponent<SpriteRenderer>().sortingOrder = 1;
        Henry.GetComponent<SpriteRenderer>().flipY = false;
        Henry.transform.GetChild(0).transform.localPosition = new Vector3(0.5f, 0.0f, 0.0f);
        Henry.transform.GetChild(1).transform.localPosition = new Vector3(0.5f, 0.0f, 0.0f);
        Henry.transform.GetChild(0).transform.Rotate(0, 0, 270);
        Henry.transform.GetChild(1).transform.Rotate(0, 0, 90);
        Henry.transform.Rotate(0, 0, 90);
        Henry.transform.localScale = new Vector3(0.3f, -0.3f, 0.3f);
        Henry.UpdateOutline();

        bathroomDoor.stillUsable = true;
        MakeKeyObject("Bathroom Door", true);

        // After the burial the door closes, the toilet is hidden, walking is restored to 3.2 and
        // the blocker is removed.
        yield return new WaitUntil(() => buried == true);
        yield return new WaitForSeconds(.3f);

        doorOpen = false;
        bathroomDoor.audioSource.clip = bathroomDoor.putSound;
        bathroomDoor.audioSource.Play();
        bathroomDoor.transform.localEulerAngles = new Vector3(0, 0, 0);
        toilet.gameObject.SetActive(false);
        decisions.WalkValue(3.2f);
        blocker.SetActive(false);

        yield return new WaitForSeconds(2.0f);

        logic.ChunkPlayer("Chapter4/Chunk7");

        yield return new WaitUntil(() => logic.isPlaying == false);
        // Swaps the text button for the last-text button. The help prompt appears only if the
        // phone is closed, and Update hides it when the phone opens.
        phone.textButton.gameObject.SetActive(false);

        noPhoneSequence = false;
        phone.textLastTimeButton.gameObject.SetActive(true);
        if (phone.on == false)
        {
            helpText.gameObject.SetActive(true);
        }
        yield return new WaitUntil(() => phone.textedLastTime == true);
        yield return new WaitForSeconds(5.0f);
        yield return new WaitUntil(() => logic.paused == false);

        // The incoming call starts only after the text has been sent, 5 s have passed and the game
        // is unpaused. A true finalCall also disables the phone toggle in Update.
        phone.MollyCallingLastTime();
        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, ambience, 0.25f, 0.15f));

        yield return new WaitUntil(() => phone.finalCall == true);

        logic.ChunkPlayer("Chapter4/Chunk8");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // AskQuestion leaves the answer empty until the player responds, so a non-empty string
        // ends the wait.
        decisions.AskQuestion("thisisterrible");
        yield return new WaitUntil(() => decisions.thisisterrible != "");

        logic.AnswerPlayer("Chapter4/Question7");

        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(1.0f);
        logic.ChunkPlayer("Chapter4/Chunk9");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // Keeps asking until the answer is exactly "...", playing the Question8 response after
        // each try. If the answer is already "..." the loop is skipped.
        while (decisions.trysomething != "...")
        {
            decisions.AskQuestion("trysomething");

            yield return new WaitUntil(() => decisions.questionOn == false);

            logic.AnswerPlayer("Chapter4/Question8");

            yield return new WaitUntil(() => logic.isPlaying == false);
        };

        // Clears the first four multichoice entries so the next question starts with nothing
        // selected; this needs at least four entries.
        for (int i = 0; i < 4; i++)
        {
            decisions.multichoice[i] = false;
        }

        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, call2, 0.15f, 0.3f));
        logic.ChunkPlayer("Chapter4/Chunk10");

        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(1.0f);
        // Chunk11 plays only when a menu exists and its box answer is anything but "Not really".
        // With no menu, Chunk12 plays.
        if (menuLogic != null && menuLogic.ReadBoxAnswer() != "Not really")
        {
            logic.ChunkPlayer("Chapter4/Chunk11");
            yield return new WaitUntil(() => logic.isPlaying == false);
        }
        else
        {
            logic.ChunkPlayer("Chapter4/Chunk12");
            yield return new WaitUntil(() => logic.isPlaying == false);
        }

        while (decisions.memories != "...")
        {
            decisions.AskQuestion("memories");
            yield return new WaitUntil(() => decisions.questionOn == false);
            logic.AnswerPlayer("Chapter4/Question9");
            yield return new WaitUntil(() => logic.isPlaying == false);
        };

        for (int i = 0; i < 4; i++)
        {
            decisions.multichoice[i] = false;
        }

        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, ambience, 0.25f, 0.03f));
        logic.ChunkPlayer("Chapter4/Chunk13");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // The music fades to silence while static starts 0.5 s after Chunk14 begins. The static
        // keeps running until 4 s after the "allright" answer.
        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, null, 0, 0.07f));
        logic.ChunkPlayer("Chapter4/Chunk14");
        effectAudioSource.clip = staticSound;
        effectAudioSource.PlayDelayed(0.5f);

        yield return new WaitUntil(() => logic.isPlaying == false);

        decisions.AskQuestion("allright");
        yield return new WaitUntil(() => decisions.allright != "");

        yield return new WaitForSeconds(4.0f);
        effectAudioSource.Stop();

        logic.AnswerPlayer("Chapter4/Question10");

        yield return new WaitUntil(() => logic.isPlaying == false);

        logic.ChunkPlayer("Chapter4/Chunk15");

        yield return new WaitUntil(() => logic.isPlaying == false);

        yield return new WaitForSeconds(1.5f);
        logic.ChunkPlayer("Chapter4/Chunk16");

        yield return new WaitUntil(() => logic.isPlaying == false);

        // The final track is set directly at full volume, not through MusicPlay.
        logic.backgroundMusic.volume = 1.0f;
        logic.backgroundMusic.clip = final;
        logic.backgroundMusic.Play();


        // Blanks every label. When outline1 exists, all eight outlines are expected to exist.
        for (int i = 0; i < allObjects.Count; i++)
        {
            allObjects[i].frontSide.GetComponent<TextMesh>().text = "";
            allObjects[i].backSide.GetComponent<TextMesh>().text = "";
            if (allObjects[i].outline1 != null)
            {
                allObjects[i].outline1.GetComponent<TextMesh>().text = "";
                allObjects[i].outline2.GetComponent<TextMesh>().text = "";
                allObjects[i].outline3.GetComponent<TextMesh>().text = "";
                allObjects[i].outline4.GetComponent<TextMesh>().text = "";
                allObjects[i].outline5.GetComponent<TextMesh>().text = "";
                allObjects[i].outline6.GetComponent<TextMesh>().text = "";
                allObjects[i].outline7.GetComponent<TextMesh>().text = "";
                allObjects[i].outline8.GetComponent<TextMesh>().text = "";
            }
        }

        // Mouse look is disabled before the vanishing starts; the sequence resumes only when
        // Nothing sets nothingLeft.
        myCamera.needToFocus = true;

        decisions.firstperson.m_mousedsiabled = true;

        yield return new WaitForSeconds(1.0f);
        StartCoroutine(Nothing());

        yield return new WaitUntil(() => nothingLeft == true);

        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, null, 0, 0.15f));

        // Only the chosen final object is revealed and marked. Every other RoomObject loses its
        // key flag and fades its label, and lightsOut starts dimming the lights each frame.
        myCamera.item = finalObject;
        center.SetActive(false);

        finalObject.SetActive(true);
        MakeKeyObject(finalObject.name, true);

        RoomObject[] objects = FindObjectsOfType<RoomObject>();
        lightsOut = true;

        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].name != finalObject.name)
            {
                objects[i].keyObject = false;
                objects[i].textFadeIn = -1.0f;
            }
        }

        //if the thing is clicked
        yield return new WaitUntil(() => finalObject.GetComponent<RoomObject>().toProcess == true);
        // A click on the final object sets its toProcess, which ends the wait. Movement then
        // stops, the object moves to layer 8 and the cursor fades out over 2.5 s.
        finalObject.GetComponent<RoomObject>().stillUsable = false;
        decisions.WalkValue(0.0f);
        finalObject.layer = 8;
        cursor.CrossFadeAlpha(0, 2.5f, false);
        finalObject.GetComponent<FinalObject>().MakeFinalDisappear();
        MakeKeyObject(finalObject.name, false);
        // Continues only after FinalObject reports that its material fade has finished.
        yield return new WaitUntil(() => finalObject.GetComponent<FinalObject>().materialFade == false);
        yield return new WaitForSeconds(3.0f);
        finalObject.GetComponent<FinalObject>().TurnOff();

        yield return new WaitForSeconds(3.0f);

        logic.backgroundMusic.volume = 1.0f;
        logic.backgroundMusic.clip = final2;
        logic.backgroundMusic.Play();

        chapterPanel.FadeOutLonger();
        chapterPanel.chapterText.fontSize = 78;
        chapterPanel.chapterText.text = "Thing-in-Itself";
        chapterPanel.TextFadeInLonger();
        yield return new WaitForSeconds(7.0f);
        chapterPanel.TextFadeOut();

        yield return new WaitForSeconds(2.2f);

        // CrossFadeAlpha acts on the CanvasRenderer alpha, not the color. So the alpha is zeroed
        // instantly before the color is made opaque, and the text then fades in over 2 s without
        // flashing.
        dedication.CrossFadeAlpha(0.0f, 0, false);
        dedication.color = new Color(1, 1, 1, 1);
        dedication.CrossFadeAlpha(1.0f, 2, false);

        yield return new WaitForSeconds(5.5f);

        dedication.CrossFadeAlpha(0.0f, 2, false);

        yield return new WaitForSeconds(0.2f);

        // Credits start first and the achievement unlocks 2 s later.
        credits.LaunchCredits();

        yield return new WaitForSeconds(2.0f);

        logic.UnlockAchievementHelper("THING_IN_ITSELF");

        // The four answers are handed to MenuLogic only when one exists.
        if (menuLogic != null)
        { 
            menuLogic.thisisterrible = decisions.thisisterrible;
            menuLogic.trysomething = decisions.trysomething;
            menuLogic.memories = decisions.memories;
            menuLogic.allright = decisions.allright;
        }
    }

    /// <summary>
    /// Subtracts 0.5 intensity per second, whatever the frame rate. Example: at 60 fps each frame
    /// removes about 0.0083, so a light at intensity 1 reaches 0 after 2 s.
    /// </summary>
    public void LightsOut()
    {
        foreach (Light light in lights)
        {
            light.intensity -= .5f * Time.deltaTime;
        }
    }

    /// <summary>
    /// 0 plays the calling chunk and 1 plays the texting chunk; any other value does nothing.
    /// </summary>
    public void ChatHelp(int i)
    {
        if(i == 0)
        {
            StartCoroutine(TryCalling());
        }
        if(i == 1)
        {
            StartCoroutine(TryTexting());
        }
    }

    /// <summary>
    /// Plays the chunk and finishes once ChapterLogic reports playback has ended.
    /// </summary>
    IEnumerator TryCalling()
    {

        logic.ChunkPlayer("Chapter4/Chunk2");

        yield return new WaitUntil(() => logic.isPlaying == false);
    }

    IEnumerator TryTexting()
    {

        logic.ChunkPlayer("Chapter4/Chunk3");

        yield return new WaitUntil(() => logic.isPlaying == false);
    }

    #endregion
    #region UPDATE
    // Update is called once per frame
    void Update()
    {
        // With empty hands and no open question, the first flagged room object becomes
        // currentObject, and the break limits this to one per frame. A takeable pickup sets the
        // controller radius to 0.9. Container clicks in this state are discarded, so clicking a
        // container with empty hands does nothing.
        if(currentObject == null && decisions.questionOn == false)
        {
            for (int i = 0; i < roomObjects.Count; i++)
            {
                if (roomObjects[i].toProcess)
                {
                    currentObject = roomObjects[i];
                    if (currentObject.takeable)
                    {
                        decisions.firstperson.GetComponent<CharacterController>().radius = 0.9f;
                    }
                    ProcessObject(currentObject);
                    break;
                }
            }
            for (int i = 0; i < containerObjects.Count; i++)
            {
                if (containerObjects[i].toProcess)
                {
                    containerObjects[i].toProcess = false;
                }
            }
        } else
        {
            // While holding something, or while a question is open, container clicks go to
            // ProcessContainer. If that released the object, the camera stops showing it as held.
            for (int i = 0; i < containerObjects.Count; i++)
            {
                if (containerObjects[i].toProcess)
                {
                    ProcessContainer(currentObject, containerObjects[i]);
                    if (currentObject == null)
                    {
                        myCamera.holdingObject = false;
                    }
                }
            }
        }

        if (lightsOut)
        {
            LightsOut();
        }

        // Right mouse or Tab toggles the phone only when the game is unpaused, no question is
        // open, the final call has not come, nothing is held and the phone is not locked.
        if(Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Tab))
        {
            if(logic.paused == false && decisions.questionOn == false && phone.finalCall == false && currentObject == null && noPhoneSequence == false)
            {
                if (phone.on == false)
                {
                    helpText.gameObject.SetActive(false);
                    phone.GetPhone();
                }
                else
                {
                    phone.DropPhone();
                }
            }
        }
    }
    #endregion
}
