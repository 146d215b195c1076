/*
 * Drives chapter playback. Dialogue chunks are read from an XML document loaded by LoadChapter,
 * and PlayChunk steps through a chunk's lines: it matches each Line_id to an AudioClip by name,
 * shows a colored subtitle, and waits for the clip's length or a skip. ChunkPlayer and
 * AnswerPlayer stop whatever chunk is running and start a new PlayChunk coroutine, tracked by
 * isPlaying and currentCoroutine. Update is the shared clock: it advances the line timer, runs the
 * music fades MusicPlay requests through musicFade, turns Space or Return into skips, and toggles
 * the Escape pause menu. The two option toggles keep skippable dialogue from being on while
 * subtitles are off.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ChapterLogic : MonoBehaviour
{

    public AudioSource audioSource;
    public Text subtitles;
    public AudioClip[] audioClips;
    /// <summary>
    /// Clip of the current line, set by PlayChunk's name search; its length is the line's duration.
    /// </summary>
    private AudioClip line;
    /// <summary>
    /// Chapter script parsed by LoadChapter; PlayChunk selects chunk nodes from it by XPath, so it
    /// must be loaded before any chunk plays.
    /// </summary>
    public XmlDocument xmlDocument = new XmlDocument();
    /// <summary>
    /// Line_id of the current line; Update compares it with two ids whose lines cannot be skipped.
    /// </summary>
    public string lineId;
    private string lineText;
    private float lineLength;
    /// <summary>
    /// True from ChunkPlayer or AnswerPlayer until PlayChunk finishes; StopChunk only calls
    /// StopCoroutine while it is set.
    /// </summary>
    public bool isPlaying;
    /// <summary>
    /// Set by the Escape menu in Update; PlayChunk waits on it between lines and Clock stops while
    /// it is true.
    /// </summary>
    public bool paused;
    public XmlNode xmlNode;
    public XmlElement xmlElement;
    public IEnumerator currentCoroutine;

    public Decisions decisions;
    public Options options;

    private GameObject localHelpText;
    private bool wasHelpTextOn;

    /// <summary>
    /// Seconds since the current line started, advanced in Update while lineTimerOn is set and
    /// compared with lineLength by PlayChunk.
    /// </summary>
    private float lineTimer;
    /// <summary>
    /// Set by Update on Space or Return and cleared by PlayChunk once it has ended the line early.
    /// </summary>
    private bool lineSkipped;
    private bool lineTimerOn;
    public AudioSource backgroundMusic;
    /// <summary>
    /// Fade state shared by MusicPlay and Update: -1 fades backgroundMusic down to 0, 1 fades it up
    /// to volume, 0 is idle; Update resets it to 0 when a fade ends.
    /// </summary>
    public int musicFade;
    public float volume;
    /// <summary>
    /// Volume change per second for both fade directions; at 1, a fade from 0 to the default 0.2
    /// takes 0.2 s.
    /// </summary>
    public float fadeOutSpeed = 1f;

    private MenuLogic menuLogic;

    public bool subtitlesStatus = true;
    public bool skippableStatus;

    public SteamScript steamScript;
    public int finalAchievementObjects;


    /// <summary>
    /// Switches source a to clip m with a fade. If a is playing, it asks Update to fade to silence
    /// and waits for musicFade to return to 0, then starts m at volume 0 and asks for a fade up to
    /// the target. A speed or volume of 0 selects the defaults 1 and 0.2, so 0 cannot be a target.
    /// Update's fades act on backgroundMusic.
    /// </summary>
    public IEnumerator MusicPlay(AudioSource a, AudioClip m, float volumeToSet, float fadeOutSpeedToSet)
    {
        if (fadeOutSpeedToSet == 0)
        {
            fadeOutSpeed = 1f;
        }
        else
        {
            fadeOutSpeed = fadeOutSpeedToSet;
        }

        if (a.isPlaying)
        {
            musicFade = -1;
        }

        // If nothing is playing and no fade is running, musicFade is already 0 and this passes at
        // once.
        yield return new WaitUntil(() => musicFade == 0);
        a.volume = 0;
        a.clip = m;
        a.Play();

        if (volumeToSet == 0)
        {
            volume = 0.2f;
        }
        else
        {
            volume = volumeToSet;
        }

        musicFade = 1;
    }

    void Start()
    {

        // References are found before the toggles run, since both read and write through menuLogic
        // and set labels on options.
        decisions = FindObjectOfType<Decisions>();
        options = FindObjectOfType<Options>();
        menuLogic = FindObjectOfType<MenuLogic>();
        // In the Chapter 1 scene this leaves subtitles on, and the SkippableToggle call below
        // leaves skippable dialogue off.
        SubtitlesToggle(0);
        SkippableToggle(0);
        options.gameObject.SetActive(false);
        subtitles.text = string.Empty;
        steamScript = FindObjectOfType<SteamScript>();
    }

    public void LoadChapter(TextAsset s)
    {
        // Replaces the loaded script with the asset's XML text; malformed text makes LoadXml
        // throw.
        xmlDocument.LoadXml(s.text);
    }

    /// <summary>
    /// Plays the answer branch under a chunk for the player's last choice, e.g. chunkNum "Chunk5"
    /// with choice '2' plays XPath "Chunk5/Answer2". Only the characters '1' to '4' choose a
    /// branch.
    /// </summary>
    public void AnswerPlayer(string chunkNum)
    {
        // Stopping first keeps a single chunk coroutine running.
        StopChunk();

        if (decisions.lastChosenAnswer == '1')
            currentCoroutine = PlayChunk(chunkNum + "/Answer1");
        if (decisions.lastChosenAnswer == '2')
            currentCoroutine = PlayChunk(chunkNum + "/Answer2");
        if (decisions.lastChosenAnswer == '3')
            currentCoroutine = PlayChunk(chunkNum + "/Answer3");
        if (decisions.lastChosenAnswer == '4')
            currentCoroutine = PlayChunk(chunkNum + "/Answer4");

        isPlaying = true;
        StartCoroutine(currentCoroutine);
    }

    public void ChunkPlayer(string chunkNum)
    {
        StopChunk();

        currentCoroutine = PlayChunk(chunkNum);

        isPlaying = true;
        StartCoroutine(currentCoroutine);
    }


    /// <summary>
    /// Stops the running chunk coroutine; the line's audio, timer and subtitle text are left as
    /// they are.
    /// </summary>
    public void StopChunk()
    {
        if (isPlaying)
        {
            StopCoroutine(currentCoroutine);
            isPlaying = false;
        }
    }

    /// <summary>
    /// Treats every child element of the node at path chunk as one line, each with Line_id,
    /// Line_text and Line_character children; Line_id must equal the name of a clip in audioClips.
    /// A line ends when lineTimer reaches the clip length or a skip arrives.
    /// </summary>
    public IEnumerator PlayChunk(string chunk)
    {
        // A chunk started while the pause menu is open holds here until it closes.
        yield return new WaitUntil(() => !paused);

        xmlNode = xmlDocument.SelectSingleNode(chunk);

        foreach (XmlElement el in xmlNode)
        {

            // Linear search by clip name; the first match wins.
            for (int i = 0; i < audioClips.Length; i++)
            {
                if (audioClips[i].name == el.SelectSingleNode("Line_id").InnerText)
                {
                    line = audioClips[i];
                    break;
                }
            }

            lineId = el.SelectSingleNode("Line_id").InnerText;
            lineText = el.SelectSingleNode("Line_text").InnerText;
            lineLength = line.length;

            audioSource.clip = line;

            // could add to .xml to insert more parameters, but this is good enough
            if (el.SelectSingleNode("Line_character").InnerText == "Ted")
            {
                subtitles.color = Color.white;
            }
            else if (el.SelectSingleNode("Line_character").InnerText == "Molly")
            {
                // Channels are divided by 256, so Molly's green is about (0.13, 0.75, 0.35), Ted
                // is white, and any other speaker gets grey of about 0.74.
                subtitles.color = new Color(33f / 256f, 193f / 256f, 90f / 256f);
            }
            else
            {
                subtitles.color = new Color(189f / 256f, 189f / 256f, 189f / 256f);
            }

            subtitles.text = lineText;

            audioSource.Play();

            lineTimer = 0f;
            // The timer restarts from 0 for each line, and Update adds frame time while
            // lineTimerOn is set.
            lineTimerOn = true;

            yield return new WaitUntil(() => (lineTimer >= lineLength) || lineSkipped);

            // Cleared so a skip for this line does not end the next one at once.
            lineSkipped = false;

            // Holds the next line while the pause menu is open.
            yield return new WaitUntil(() => !paused);
        }

        yield return new WaitUntil(() => !paused);

        // Cleared at the end so a later StopChunk does not stop a finished coroutine.
        isPlaying = false;
        subtitles.text = string.Empty;
    }

    /// <summary>
    /// With initial 0 it restores the setting at scene start; any other value flips the current
    /// setting. The restore stores the inverse of the wanted state because the branch below always
    /// flips: a saved 0 becomes true, then is switched off. Chapter 1 ignores the saved value and
    /// ends with subtitles on. Without menuLogic the value is inverted and flipped back,
    /// re-applying it.
    /// </summary>
    public void SubtitlesToggle(int initial)
    {
        if (initial == 0)
        {
            if (SceneManager.GetActiveScene().name != "Chapter 1")
            {

                if (menuLogic != null)
                {
                    if (menuLogic.ReadSubtitlesStatus() == 0)
                    {
                        subtitlesStatus = true;
                    }
                    else
                    {
                        subtitlesStatus = false;
                    }
                }
                else
                {
                    subtitlesStatus = !subtitlesStatus;
                }
            }
            else
            {
                subtitlesStatus = false;
            }
        }
        if (subtitlesStatus)
        {
            subtitles.gameObject.SetActive(false);
            subtitlesStatus = false;

            if (menuLogic != null)
            {
                menuLogic.WriteSubtitlesStatus(0);
            }

            // Turning subtitles off also turns skippable dialogue off; SkippableToggle(1) takes
            // its off branch, which does not call back here, so the recursion stops after one
            // step.
            if (skippableStatus)
            {
                SkippableToggle(1);
            }

            options.subtitles.GetComponent<Text>().text = "Subtitles: Off";
        }
        else if (!subtitlesStatus)
        {
            subtitles.gameObject.SetActive(true);
            subtitlesStatus = true;

            if (menuLogic != null)
            {
                menuLogic.WriteSubtitlesStatus(1);
            }

            options.subtitles.GetComponent<Text>().text = "Subtitles: On";
        }
    }

    /// <summary>
    /// Uses the same restore-then-flip scheme as SubtitlesToggle: a saved 0 restores off, and
    /// Chapter 1 comes out with skippable dialogue off.
    /// </summary>
    public void SkippableToggle(int initial)
    {
        if (initial == 0)
        {
            if (SceneManager.GetActiveScene().name != "Chapter 1")
            {
                if (menuLogic != null)
                {
                    if (menuLogic.ReadSkippableStatus() == 0)
                    {
                        skippableStatus = true;
                    }
                    else
                    {
                        skippableStatus = false;
                    }
                }
                else
                {
                    skippableStatus = !skippableStatus;
                }
            }
            else
            {
                skippableStatus = true;
            }
        }

        if (skippableStatus)
        {
            skippableStatus = false;
            if (menuLogic != null)
            {
                menuLogic.WriteSkippableStatus(0);
            }
            options.skippable.GetComponent<Text>().text = "Skippable Dialogue: Off";
        }
        else if (!skippableStatus)
        {
            skippableStatus = true;
            if (menuLogic != null)
            {
                menuLogic.WriteSkippableStatus(1);
            }
            // Skippable dialogue needs visible subtitles; SubtitlesToggle(1) takes its on branch
            // and does not call back.
            if (!subtitlesStatus)
            {
                SubtitlesToggle(1);
            }
            options.skippable.GetComponent<Text>().text = "Skippable Dialogue: On";
        }
    }

    /// <summary>
    /// Achievements are sent only if a SteamScript was found in Start; otherwise nothing happens.
    /// </summary>
    public void UnlockAchievementHelper(string s)
    {
        if (steamScript != null)
        {
            steamScript.UnlockAchievement(s);
        }
    }


    void Update()
    {

        if (lineTimerOn)
        {
            lineTimer += Time.deltaTime;
        }

        // Once the volume reaches or passes 0 it is clamped and musicFade returns to 0, releasing
        // MusicPlay's wait; at speed 0.3 a fade from full volume takes about 3.3 s.
        if (musicFade == -1)
        {
            if (backgroundMusic.volume > 0)
            {
                backgroundMusic.volume -= fadeOutSpeed * Time.deltaTime;
            }
            else
            {
                backgroundMusic.volume = 0;
                musicFade = 0;
            }
        }

        // Fade-in, clamped on overshoot; at speed 1 with 0.05 s frames, 0.2 is reached in four
        // frames.
        if (musicFade == 1)
        {
            if (backgroundMusic.volume < volume)
            {
                backgroundMusic.volume += fadeOutSpeed * Time.deltaTime;
            }
            else
            {
                backgroundMusic.volume = volume;
                musicFade = 0;
            }
        }

        // A skip registers only while skippable dialogue is on, a chunk is playing and the game is
        // not paused, and never on line ids 4.14.1 and 4.14.2.
        if (skippableStatus)
            if (isPlaying && !paused && lineId != "4.14.1" && lineId != "4.14.2")
                if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
                    lineSkipped = true;

        // Escape, on release, toggles the pause menu, except while decisions.questionOn is set.
        if (Input.GetKeyUp(KeyCode.Escape) && decisions.questionOn == false)
        {
            if (!options.gameObject.activeSelf)
            {
                // On pause the subtitle is cleared (restored from lineText on resume), help text
                // is hidden and remembered, the phone's audio is paused and the phone dropped, and
                // decisions freeze before the options menu fades in.
                subtitles.text = string.Empty;
                paused = true;

                // GameObject.Find returns only active objects, so help text that is already hidden
                // is not recorded.
                localHelpText = GameObject.Find("Help Text");

                if (localHelpText == null)
                {
                    localHelpText = GameObject.Find("Help Text 2");
                }

                if (localHelpText)
                {
                    localHelpText.SetActive(false);
                    wasHelpTextOn = true;
                }

                Phone tempPhone;
                tempPhone = FindObjectOfType<Phone>();
                if (tempPhone != null)
                {
                    tempPhone.audioSource.Pause();
                    tempPhone.DropPhone();
                }

                decisions.FreezeAndSelect();
                options.gameObject.SetActive(true);
                options.FadeIn();
            }

            else
            {
                // On resume the cursor is hidden and locked again, and the options menu fades out.
                decisions.Unfreeze();
                paused = false;
                if (isPlaying)
                    subtitles.text = lineText;
                Cursor.visible = false;
                Cursor.lockState = CursorLockMode.Locked;
                options.FadeOut();

                Phone tempPhone;
                tempPhone = FindObjectOfType<Phone>();
                if (tempPhone != null)
                {
                    tempPhone.audioSource.UnPause();

                }


                // Only help text that this pause hid is shown again.
                if (wasHelpTextOn)
                {
                    localHelpText.SetActive(true);
                    wasHelpTextOn = false;
                }
            }

        }
    }
}
