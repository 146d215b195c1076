/*
 * Plays the opening disclaimer. LaunchDisclaimer fades in a black panel and runs ShowDisclaimer,
 * which types three sentences one at a time through SlowType. It then fades the music and text and
 * loads chapter 1 through MenuLogic. The finishedTyping flag is the handshake between the two
 * coroutines, and Update lets a key or click skip the per-character delay of the line being typed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Disclaimer : MonoBehaviour {
    public Image panel;
    public Text disclaimerText;
    private MenuLogic menuLogic;
    private MenuController menuController;
    private AudioSource audioSource;
    /// <summary>
    /// Starts true so that input before typing begins does not zero typeWait.
    /// </summary>
    private bool finishedTyping = true;
    private float typeWait = 0.04f;
    private void Start() {
        // CrossFadeAlpha with zero duration hides the graphics at once, before they are
        // deactivated.
        panel.CrossFadeAlpha(0, 0, false);
        disclaimerText.CrossFadeAlpha(0, 0, false);
        menuLogic = FindObjectOfType<MenuLogic>();
        audioSource = GetComponent<AudioSource>();
        panel.gameObject.SetActive(false);
        disclaimerText.gameObject.SetActive(false);
        menuController = FindObjectOfType<MenuController>();
    }
    public void LaunchDisclaimer() {
        panel.gameObject.SetActive(true);
        disclaimerText.gameObject.SetActive(true);
        panel.CrossFadeAlpha(0, 0, false);
        disclaimerText.CrossFadeAlpha(0, 0, false);
        panel.color = new Color(0, 0, 0, 1);
        disclaimerText.color = new Color(1, 1, 1, 1);
        StartCoroutine(ShowDisclaimer());
    }
    /// <summary>
    /// Appends one character every typeWait seconds and restarts the typing sound whenever it has
    /// stopped. At the end it sets finishedTyping for the waiting ShowDisclaimer.
    /// </summary>
    IEnumerator SlowType(Text t, string s) {
        for (int i = 0; i < s.Length; i++) {
            t.text += s[i];

            if (!audioSource.isPlaying) {
                audioSource.Play();
            }

            yield return new WaitForSeconds(typeWait);
        }
        finishedTyping = true;
    }
    IEnumerator ShowDisclaimer() {
        panel.CrossFadeAlpha(1, 2.5f, false);
        yield return new WaitForSeconds(3); 
        disclaimerText.CrossFadeAlpha(1, 0, false);
        // finishedTyping is cleared before each SlowType, so WaitUntil blocks until that line is
        // done.
        finishedTyping = false;
        StartCoroutine(SlowType(disclaimerText, "\"Thing-in-Itself\" is an interactive short story."));
        yield return new WaitUntil(() => finishedTyping);
        disclaimerText.text += "\n\n";
        finishedTyping = false;
        // The delay is restored before each sentence, so a skip only speeds up the line it was
        // pressed on.
        typeWait = 0.04f;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(SlowType(disclaimerText, "It is not a game in a traditional sense; it doesn't present challenge" +
                                                "\nto the player and doesn't have win or lose conditions."));
        yield return new WaitUntil(() => finishedTyping);
        disclaimerText.text += "\n\n";
        finishedTyping = false;
        typeWait = 0.04f;
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(SlowType(disclaimerText, "We hope you enjoy it."));
        yield return new WaitUntil(() => finishedTyping);
        disclaimerText.text += "\n\n";

        // Sets MenuController's musicFadeOut to -1 before the final text fade and chapter load.
        menuController.musicFadeOut = -1;
        yield return new WaitForSeconds(3);
        Cursor.visible = false;
        disclaimerText.CrossFadeAlpha(0, 2, false);
        yield return new WaitForSeconds(2.5f);
        menuLogic.LoadChapter(1);
    }
    private void Update() {
        if (Input.GetKeyDown(KeyCode.Return) ||
            Input.GetKeyDown(KeyCode.Space) ||
            Input.GetKeyDown(KeyCode.Escape) ||
            Input.GetMouseButtonDown(0)) {
            // A press drops the delay to zero for the rest of the line, but only while a line is
            // typing.
            if (finishedTyping == false) {
                typeWait = 0;
            }
        }
    }
}
