/*
 * Runs one chapter scene. Update polls the room objects for a pending toProcess flag and hands
 * each one to ProcessObject, or to ProcessContainer when an object is already held. The
 * LaunchChapter coroutine runs the scene's story: narration chunks, a ringing phone, a question
 * and the load of chapter 3. currentObject is the shared slot for the one object being handled,
 * and it decides which branch Update takes. Picking up an item turns its matching container into a
 * key object. Putting the item into that container destroys it and removes it from roomObjects. An
 * empty roomObjects list, or the clock reaching 7:01, moves the story on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;
using UnityEngine.UI;

public class Chapter2_logic : MonoBehaviour
{
    private ChapterLogic logic;
    private MenuLogic menuLogic;
    private FirstPersonController firstperson;
    private Decisions decisions;

    //UI 선언
    public ChapterPanel chapterPanel;

    //마우스커서 선언
    public Texture2D cursor;
    public Phone phone;
    /// <summary>
    /// Gates the right-click/Tab phone toggle in Update. LaunchChapter sets it true once the phone
    /// starts ringing and false once the call is answered.
    /// </summary>
    public bool phoneUnlocked;

    //오브젝트리스트 선언
    public List<RoomObject> roomObjects;
    /// <summary>
    /// Flags on containers are only acted on while an object is held; otherwise Update clears them
    /// and drops them.
    /// </summary>
    public List<RoomObject> containerObjects;
    /// <summary>
    /// These are only polled when no roomObjects entry is pending. Unlike roomObjects, emptying
    /// this list does not advance the chapter.
    /// </summary>
    public List<RoomObject> otherObjects;

    //오브젝트 선언
    public RoomObject currentObject;

    //시간 선언
    public Clock clock;
    /// <summary>
    /// Set by the hurry prompt and by both branches of LaunchChapter, so the prompt plays at most
    /// once and never after the phone has started ringing.
    /// </summary>
    private bool promptHappened;

    //침대 선언
    public GameObject cleanBed;
    public GameObject messyBed;
    public GameObject missingPillow;

    //반려동물 선언
    public RoomObject Henry;

    //먹이 선언
    public GameObject foodFlakes;
    public GameObject foodFlakesLater;

    //쓰레기판별
    private int pizzaBoxes;
    /// <summary>
    /// Counters, together with pizzaBoxes, so the remark for pizza boxes or wine bottles plays only
    /// on the first pickup of each kind.
    /// </summary>
    private int bottles;

    //책장 선언
    public Sprite bookcaseFullSprite;

    //UI 도움말 선언
    public Text helpText;
    public Text helpText2;

    //카메라 선언
    private MyCamera myCamera;

    //텍스트 선언
    private TextAsset chapter2;

    //배경음 선언
    public AudioClip backgroundMusicNormal;
    public AudioClip backgroundMusicDisappointed;
    public AudioClip keysAndDoor;

    //오브젝트소리 선언
    public AudioSource objectSoundPlayer;
    /// <summary>
    /// Keeps the guitar value from being written more than once in this scene.
    /// </summary>
    public bool playedGuitar;

    //램프 선언
    public Light[] lights;

    //업적관리 선언
    public float waitAchievementTimer;
    /// <summary>
    /// Stops the TAKE_YOUR_TIME timer in Update once the achievement has been unlocked.
    /// </summary>
    private bool waitAchievement;

    /// <summary>
    /// Writes the all-objects value only when every object still in the three lists has
    /// sawForAchievement set. Objects already removed from roomObjects are not checked, and an
    /// empty list never blocks success. Nothing happens without a MenuLogic in the scene.
    /// </summary>
    void CheckObjects1()
    {
        if(menuLogic != null)
        {
            bool success = true;
            for (int i = 0; i < roomObjects.Count; i++)
            {
                if (!roomObjects[i].sawForAchievement)
                {
                    success = false;
                }
            }
            for (int i = 0; i < containerObjects.Count; i++)
            {
                if (!containerObjects[i].sawForAchievement)
                {
                    success = false;
                }
            }
            for (int i = 0; i < otherObjects.Count; i++)
            {
                if (!otherObjects[i].sawForAchievement)
                {
                    success = false;
                }
            }
            if (success)
            {
                print("Check");
                menuLogic.WriteAllObjectsValue(1);
            }
        }
    }

    /// <summary>
    /// Tries each container rule against the held object by objectName. A match plays the put
    /// sound, fades the container's key state off, removes the item from roomObjects, destroys it,
    /// and frees both currentObject and the camera's hold. If no rule matches, the item stays held
    /// and only the container's flag is cleared at the end. Update passes currentObject as current,
    /// so currentObject.putSound is the held item's sound.
    /// </summary>
    private void ProcessContainer(RoomObject current, RoomObject container)
    {
        if (container.objectName == "Wardrobe" && current.objectName == "Striped Shirt")
        {
            objectSoundPlayer.clip = currentObject.putSound;
            objectSoundPlayer.Play();
            MakeKeyObject("Wardrobe", false);
            roomObjects.Remove(current);
            currentObject = null;
            Destroy(current.gameObject);
            myCamera.holdingObject = false;
        }
        if (container.objectName == "Trash Can")
        {
            // Any of the three trash items is accepted, each one counting toward emptying
            // roomObjects.
            if(current.objectName == "Pizza Box" || current.objectName == "Wine Bottle" || current.objectName == "Whiskey Bottle")
            {
                objectSoundPlayer.clip = currentObject.putSound;
                objectSoundPlayer.Play();
                MakeKeyObject("Trash Can", false);
                roomObjects.Remove(current);
                currentObject = null;
                Destroy(current.gameObject);
                myCamera.holdingObject = false;
            }
        }
        if (container.objectName == "Bed" && current.objectName == "Pillow")
        {
            objectSoundPlayer.clip = currentObject.putSound;
            objectSoundPlayer.Play();
            MakeKeyObject("Bed", false);
            roomObjects.Remove(current);
            currentObject = null;
            Destroy(current.gameObject);
            myCamera.holdingObject = false;
            missingPillow.SetActive(true);
        }
        if (container.objectName == "Bookcase" && current.objectName == "Book Mess")
        {
            objectSoundPlayer.clip = currentObject.putSound;
            objectSoundPlayer.Play();
            MakeKeyObject("Bookcase", false);
            roomObjects.Remove(current);
            currentObject = null;
            Destroy(current.gameObject);
            myCamera.holdingObject = false;
            container.GetComponent<SpriteRenderer>().sprite = bookcaseFullSprite;
        }
        // The tank and the pet both accept the flakes. Afterwards Henry stops being a container
        // and stops being usable, so it cannot be fed twice. The feeding line is skipped if the
        // phone call is already on.
        if(container.objectName == "Fish Tank" || container.objectName == "Henry")
        {
            if (current.objectName == "Food Flakes")
            {
                objectSoundPlayer.clip = currentObject.putSound;
                objectSoundPlayer.Play();
                MakeKeyObject("Fish Tank", false);
                roomObjects.Remove(current);
                currentObject = null;
                Destroy(current.gameObject);
                myCamera.holdingObject = false;
                Henry.isContainer = false;
                Henry.isVain = false;
                Henry.stillUsable = false;
                foodFlakesLater.SetActive(true);
                if (!phone.callOn)
                {
                    logic.ChunkPlayer("Chapter2/Chunk4");
                }
                logic.UnlockAchievementHelper("HUNGRY_HENRY");
            }
        }
        container.toProcess = false;
    }

    /// <summary>
    /// Matches on the GameObject name, not objectName, and changes every object with that name.
    /// true makes the object a usable key object and shows both sides with its text fading in.
    /// false only fades the text out; the sides stay as they are.
    /// </summary>
    private void MakeKeyObject(string s, bool t)
    {
        RoomObject[] objects = FindObjectsOfType<RoomObject>();
        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].name == s)
            {
                objects[i].keyObject = t;
                objects[i].stillUsable = t;
                if (t)
                {
                    objects[i].textFadeIn = 1;
                    objects[i].frontSide.SetActive(true);
                    objects[i].backSide.SetActive(true);
                }
                else
                {
                    objects[i].textFadeIn = -1;
                }
            }
        }
    }
    //오브젝트 마무리
    IEnumerator ProcessObject(RoomObject ro)
    {
        // Vain objects play their pick sound on their own source and do not wait. Any other object
        // plays on the shared player, and this coroutine waits for the sound to end before the
        // switch below applies the effect.
        if (helpText2.gameObject.activeSelf)
        {
            helpText2.gameObject.SetActive(false);
        }
        if (ro.pickSound != null)
        {
            if (ro.isVain)
            {
                ro.audioSource.clip = ro.pickSound;
                ro.audioSource.Play();
                if (ro.gameObject.name == "Guitar" && !playedGuitar)
                {
                    playedGuitar = true;
                    if (menuLogic != null && menuLogic.ReadGuitarValue() == 0)
                    {
                        menuLogic.WriteGuitarValue(1);
                    }
                }
            }
            else
            {
                objectSoundPlayer.clip = ro.pickSound;
                objectSoundPlayer.Play();
                yield return new WaitUntil(delegate { return objectSoundPlayer.isPlaying == false; });
            }
        }
        // Cleared first so Update will not start this object again while the effect runs.
        ro.toProcess = false;
        // Cases that leave currentObject set (shirt, pillow, bottles, pizza box, books, flakes)
        // keep the item held until ProcessContainer consumes it. Cases that null it free the slot
        // at once.
        switch (ro.objectName)
        {
            case "Striped Shirt":
                MakeKeyObject("Wardrobe", true);
                logic.ChunkPlayer("Chapter2/Chunk6");
                break;
            case "Pillow":
                MakeKeyObject("Bed", true);
                logic.ChunkPlayer("Chapter2/Chunk17");
                break;
            case "Wine Bottle":
                MakeKeyObject("Trash Can", true);
                if(bottles == 0)
                {
                    logic.ChunkPlayer("Chapter2/Chunk18");
                }
                bottles++;
                break;
            case "Whiskey Bottle":
                MakeKeyObject("Trash Can", true);
                logic.ChunkPlayer("Chapter2/Chunk9");
                break;
            // currentObject here is ro, because Update assigned it before starting this coroutine.
            // The spilled flakes are destroyed and the foodFlakes object is shown in their place.
            case "Food Flakes Mess":
                roomObjects.Remove(ro);
                logic.ChunkPlayer("Chapter2/Chunk7");
                currentObject.toProcess = false;
                Destroy(currentObject.gameObject);
                currentObject = null;
                foodFlakes.SetActive(true);
                break;
            case "Pizza Box":
                MakeKeyObject("Trash Can", true);
                if(pizzaBoxes == 0)
                {
                    logic.ChunkPlayer("Chapter2/Chunk8");
                }
                pizzaBoxes++;
                break;
            case "Sheets":
                roomObjects.Remove(ro);
                cleanBed.SetActive(true);
                messyBed.SetActive(false);
                logic.ChunkPlayer("Chapter2/Chunk10");
                currentObject.toProcess = false;
                Destroy(currentObject.gameObject);
                currentObject = null;
                break;
            case "Book Mess":
                MakeKeyObject("Bookcase", true);
                logic.ChunkPlayer("Chapter2/Chunk16");
                break;
            // Clock and Henry only speak while stillUsable. LaunchChapter turns the clock off once
            // the call starts, and feeding turns Henry off.
            case "Clock":
                if (currentObject.stillUsable)
                {
                    logic.ChunkPlayer("Chapter2/Chunk5");
                }
                currentObject.toProcess = false;
                currentObject = null;
                break;
            case "Henry":
                if(currentObject.stillUsable)
                {
                    logic.ChunkPlayer("Chapter2/Chunk3");
                }
                currentObject.toProcess = false;
                currentObject = null;
                break;
            case "Food Flakes":
                MakeKeyObject("Fish Tank", true);
                Henry.isContainer = true;
                Henry.isVain = true;
                break;
            // Toggles the lamp's child light, so a second use switches it back off. The lights are
            // then rechecked for the achievement.
            case "Desk Lamp":
            case "Bedside Lamp":
            case "Lamp":
                ro.audioSource.clip = ro.pickSound;
                ro.audioSource.Play();
                Light l = ro.GetComponentInChildren<Light>();
                l.enabled = !l.enabled;
                currentObject = null;
                CheckLights();
                break;
            default:
                currentObject = null;
                break;
        }
    }

    //시간이 됐네요
    private bool TimeIsUp()
    {
        // Exact match on hour 7, minute 1. LaunchChapter polls this every frame, so the condition
        // is caught during that minute.
        if(clock.hour == 7 && clock.minute == 01)
        {
            return true;
        }
        return false;
    }

    //램프 서비스
    private void CheckLights()
    {
        // Unlocks only when every light in the array is enabled; an empty array unlocks straight
        // away.
        bool success = true;
        for (int i = 0; i < lights.Length; i++)
        {
            if (!lights[i].enabled)
            {
                success = false;
            }
        }
        if (success)
        {
            logic.UnlockAchievementHelper("EVERYTHING_IS_ILLUMINATED");
        }
    }

    //스타트 함수
    void Start()
    {
        //플레이하기
        logic = FindObjectOfType<ChapterLogic>();

        // The chapter text is handed to ChapterLogic before any ChunkPlayer call uses its chunks.
        chapter2 = (TextAsset)Resources.Load("Chapter2"); //유니티에 텍스트파일 로드.
        logic.LoadChapter(chapter2);

        decisions = FindObjectOfType<Decisions>();
        menuLogic = FindObjectOfType<MenuLogic>();

        firstperson = FindObjectOfType<FirstPersonController>();
        myCamera = FindObjectOfType<MyCamera>();
        clock = FindObjectOfType<Clock>();

        // MouseZero runs before the intro; LaunchChapter calls MouseSensitivitySetCurrent once the
        // intro is over and the game is unpaused.
        decisions.MouseZero();
        StartCoroutine(LaunchChapter());
    }

    //챕터 시작
    IEnumerator LaunchChapter()
    {
        //챕터 화면이 온오프됨
        chapterPanel.TextFadeIn();
        // Intro timing: the door sound plays 0.6 s after the title text appears, and the panel
        // fades 4.4 s later, 5 s in all.
        yield return new WaitForSeconds(0.6f);
        AudioSource.PlayClipAtPoint(keysAndDoor, firstperson.transform.position);
        yield return new WaitForSeconds(4.4f);
        chapterPanel.FadeIn();
        chapterPanel.TextFadeOut();

        yield return new WaitUntil(delegate { return logic.paused == false; });
        decisions.MouseSensitivitySetCurrent();
        logic.ChunkPlayer("Chapter2/Chunk1");

        // Ends when every roomObjects entry has been consumed or the clock hits 7:01, whichever
        // comes first.
        yield return new WaitUntil(delegate { return roomObjects.Count == 0 || TimeIsUp(); });
        // Cleared room: waits for the current line to finish, then grants MONICA and plays
        // Chunk11, and the phone rings 2 s later. Time up: the phone rings at once with Chunk12,
        // and the phone only unlocks after that line ends.
        if (roomObjects.Count == 0)
        {
            yield return new WaitUntil(delegate { return logic.isPlaying == false; });
            yield return new WaitForSeconds(1f);
            logic.UnlockAchievementHelper("MONICA");
            logic.ChunkPlayer("Chapter2/Chunk11");
            yield return new WaitForSeconds(2);
            promptHappened = true;
            phone.StartRinging();
            helpText2.gameObject.SetActive(false);
            if (!phone.on)
            {
                helpText.gameObject.SetActive(true);
            }
            phoneUnlocked = true;
        }
        else
        {
            promptHappened = true;
            phone.StartRinging();
            helpText2.gameObject.SetActive(false);
            logic.ChunkPlayer("Chapter2/Chunk12");
            yield return new WaitUntil(delegate { return logic.isPlaying == false; });
            phoneUnlocked = true;
            if (!phone.on)
            {
                helpText.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(1f);
        }

        //답변설정.
        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        phone.listenButton.interactable = true;
        yield return new WaitUntil(delegate { return phone.callOn == true; });
        // Once the call is on, the phone can no longer be toggled, and the clock and food flakes
        // are made unusable so their lines cannot cut into the call. The null check skips the
        // flakes when that reference is absent.
        phoneUnlocked = false;
        clock.GetComponent<RoomObject>().stillUsable = false;
        if(foodFlakes != null)
        {
            foodFlakes.GetComponent<RoomObject>().stillUsable = false;
        }
        logic.ChunkPlayer("Chapter2/Chunk13");

        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        // Starts a music-change coroutine towards the disappointed clip while the next chunk
        // plays.
        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, backgroundMusicDisappointed, 0.25f, 0.05f));
        logic.ChunkPlayer("Chapter2/Chunk13x");

        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        decisions.AskQuestion("compassion");
        // Waits until Decisions records a non-empty compassion answer before playing the matching
        // reply.
        yield return new WaitUntil(delegate { return decisions.compassion != string.Empty; });
        logic.AnswerPlayer("Chapter2/Question5");

        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        logic.ChunkPlayer("Chapter2/Chunk14");

        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        phone.DropPhone();
        // Marks every item still in roomObjects with exception after the phone is dropped.
        for (int i = 0; i < roomObjects.Count; i++)
        {
            roomObjects[i].exception = true;
        }
        yield return new WaitForSeconds(2);
        logic.ChunkPlayer("Chapter2/Chunk15");

        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        StartCoroutine(logic.MusicPlay(logic.backgroundMusic, null, 0f, 0.05f));

        yield return new WaitForSeconds(1.5f);
        chapterPanel.FadeOut();
        // The compassion answer and the object check are saved before the chapter load, and only
        // when a MenuLogic exists.
        if (menuLogic != null)
            menuLogic.compassion = decisions.compassion;
        CheckObjects1();

        yield return new WaitForSeconds(3f);
        // Waits at least 3 s and until ChapterLogic's audio has stopped, so chapter 3 does not cut
        // off the last sound.
        yield return new WaitUntil(delegate { return logic.audioSource.isPlaying == false; });

        if (menuLogic != null)
            menuLogic.LoadChapter(3);
    }

    /// <summary>
    /// Waits for any current line so the hurry prompt does not interrupt it.
    /// </summary>
    IEnumerator PlayPromptToHurry()
    {
        yield return new WaitUntil(delegate { return logic.isPlaying == false; });
        logic.ChunkPlayer("Chapter2/Chunk2");
    }
    //업데이트 함수
    void Update()
    {
        // Adds frame time only while the phone rings and is never reset here, so the time adds up
        // across rings. For example, 40 s of ringing, a pause, then 20 s more reaches 60 and
        // unlocks.
        if(phone.ringing && menuLogic != null && waitAchievement == false)
        {
            waitAchievementTimer += Time.deltaTime;
            if(waitAchievementTimer >= 60f)
            {
                logic.UnlockAchievementHelper("TAKE_YOUR_TIME");
                waitAchievement = true;
            }
        }
        // Fires once, in the 6:59:31–6:59:59 window, unless LaunchChapter has already reached the
        // phone.
        if (promptHappened == false && clock.hour == 6 && clock.minute == 59 && clock.second > 30)
        {
            promptHappened = true;
            StartCoroutine(PlayPromptToHurry());
        }
        // With empty hands, the first flagged roomObjects entry is claimed, and otherObjects are
        // checked only if none was. Takeable items widen the player's collider to 0.9, and it is
        // set back to 0.5 when a container consumes the item. Container clicks without a held item
        // are discarded.
        if (currentObject == null)
        {
            //오브젝트 프로세스를 처리하는것
            for (int i = 0; i < roomObjects.Count; i++)
            {
                if (roomObjects[i].toProcess)
                {
                    currentObject = roomObjects[i];
                    if (currentObject.takeable)
                    {
                        firstperson.GetComponent<CharacterController>().radius = 0.9f;
                    }
                    StartCoroutine(ProcessObject(currentObject));
                    break;
                }
            }
            if (currentObject == null)
            for (int i = 0; i < otherObjects.Count; i++)
            {
                if (otherObjects[i].toProcess)
                {
                    currentObject = otherObjects[i];
                    StartCoroutine(ProcessObject(currentObject));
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
        }
        else
        {
            // While holding, each flagged container is tried against the held item. Clicks on
            // other room objects are cleared so they cannot queue up behind it.
            for (int i = 0; i < containerObjects.Count; i++)
            {
                if (containerObjects[i].toProcess)
                {
                    ProcessContainer(currentObject, containerObjects[i]);
                    if (currentObject == null)
                    {
                        firstperson.GetComponent<CharacterController>().radius = 0.5f;
                    }
                }
            }
            for (int i = 0; i < roomObjects.Count; i++)
            {
                roomObjects[i].toProcess = false;
            }
        }

        //마우스입력 서비스
        if (Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Tab))
        {
            // The phone toggles only when it is unlocked, the game is not paused and no question
            // is showing. Picking it up also needs empty hands or a ringing phone, and the help
            // text is hidden when it is taken.
            if (phoneUnlocked)
            {
                if (logic.paused == false && decisions.questionOn == false)
                {
                    if (currentObject == null || phone.ringing)
                    {
                        if (!phone.on)
                        {
                            if (currentObject == null || phone.ringing)
                            {
                                helpText.gameObject.SetActive(false);
                                phone.GetPhone();
                            }
                        }
                        else
                        {
                            phone.DropPhone();
                        }
                    }
                }
            }
        }
    }
}
