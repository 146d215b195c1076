/*
 * Plays a timed credits sequence over a black panel, then either returns to the menu view or, in
 * the Chapter 4 scene, calls MenuLogic.LoadChapter(0). LaunchCredits resets every element and
 * starts ShowCredits, which fades groups of text in and out and then calls GoBackHelper.
 * GoBackInMenu fades everything out and deactivates the texts. In the Menu scene, Escape, Space or
 * Return skip to that ending once the first group has appeared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Credits : MonoBehaviour {

    private MenuLogic menuLogic;

    public Image panel;
    public Image logo;
    public Text logoText;
    public Text creditsText;
    public Text tiiTeam;
    public Text creditsText2;
    public Text cast;
    public Text creditsText21;
    public Text creditsText31;
    public Text creditsText32;
    public Text creditsText33;
    public Text creditsText34;
    public Text creditsText41;
    public Text creditsText42;

    /// <summary>
    /// True from when the first text group has faded in until GoBackInMenu starts; Update accepts a
    /// skip only while it is set.
    /// </summary>
    private bool loaded;

    private IEnumerator currentCoroutine;

    /// <summary>
    /// Everything starts invisible and inactive until LaunchCredits.
    /// </summary>
    void Start()
    {
        panel.CrossFadeAlpha(0f, 0f, false);
        logo.CrossFadeAlpha(0f, 0f, false);
        logoText.CrossFadeAlpha(0f, 0f, false);
        creditsText.CrossFadeAlpha(0f, 0f, false);
        tiiTeam.CrossFadeAlpha(0f, 0f, false);
        creditsText2.CrossFadeAlpha(0f, 0f, false);
        cast.CrossFadeAlpha(0f, 0f, false);
        creditsText21.CrossFadeAlpha(0f, 0f, false);
        creditsText31.CrossFadeAlpha(0f, 0f, false);
        creditsText32.CrossFadeAlpha(0f, 0f, false);
        creditsText33.CrossFadeAlpha(0f, 0f, false);
        creditsText34.CrossFadeAlpha(0f, 0f, false);

        menuLogic = FindObjectOfType<MenuLogic>();

        panel.gameObject.SetActive(false);
        logo.gameObject.SetActive(false);
        logoText.gameObject.SetActive(false);
        creditsText.gameObject.SetActive(false);
        tiiTeam.gameObject.SetActive(false);
        creditsText2.gameObject.SetActive(false);
        cast.gameObject.SetActive(false);
        creditsText21.gameObject.SetActive(false);
        creditsText31.gameObject.SetActive(false);
        creditsText32.gameObject.SetActive(false);
        creditsText33.gameObject.SetActive(false);
        creditsText34.gameObject.SetActive(false);
    }

    public void LaunchCredits()
    {
        Cursor.visible = false;
        panel.gameObject.SetActive(true);
        logo.gameObject.SetActive(true);
        logoText.gameObject.SetActive(true);
        creditsText.gameObject.SetActive(true);
        tiiTeam.gameObject.SetActive(true);
        creditsText2.gameObject.SetActive(true);
        cast.gameObject.SetActive(true);
        creditsText21.gameObject.SetActive(true);
        creditsText31.gameObject.SetActive(true);
        creditsText32.gameObject.SetActive(true);
        creditsText33.gameObject.SetActive(true);
        creditsText34.gameObject.SetActive(true);

        // CrossFadeAlpha sets the canvas renderer's alpha, which multiplies the color alpha, so
        // making the colors opaque below keeps the elements hidden until they fade in. It also
        // undoes the transparent colors GoBackInMenu leaves.
        panel.CrossFadeAlpha(0f, 0f, false);
        logo.CrossFadeAlpha(0f, 0f, false);
        logoText.CrossFadeAlpha(0f, 0f, false);
        creditsText.CrossFadeAlpha(0f, 0f, false);
        tiiTeam.CrossFadeAlpha(0f, 0f, false);
        creditsText2.CrossFadeAlpha(0f, 0f, false);
        cast.CrossFadeAlpha(0f, 0f, false);
        creditsText21.CrossFadeAlpha(0f, 0f, false);
        creditsText31.CrossFadeAlpha(0f, 0f, false);
        creditsText32.CrossFadeAlpha(0f, 0f, false);
        creditsText33.CrossFadeAlpha(0f, 0f, false);
        creditsText34.CrossFadeAlpha(0f, 0f, false);
        panel.color = new Color(0, 0, 0, 1);
        logo.color = new Color(1, 1, 1, 1);
        logoText.color = new Color(1, 1, 1, 1);
        creditsText.color = new Color(1, 1, 1, 1);
        tiiTeam.color = new Color(1, 1, 1, 1);
        creditsText2.color = new Color(1, 1, 1, 1);
        cast.color = new Color(1, 1, 1, 1);
        creditsText21.color = new Color(1, 1, 1, 1);
        creditsText31.color = new Color(1, 1, 1, 1);
        creditsText32.color = new Color(1, 1, 1, 1);
        creditsText33.color = new Color(1, 1, 1, 1);
        creditsText34.color = new Color(1, 1, 1, 1);

        currentCoroutine = ShowCredits();
        StartCoroutine(currentCoroutine);
    }

    /// <summary>
    /// Timeline from launch: the panel fades to black over 0–2 s and the logo group fades in from 2
    /// s, with skipping allowed from 4 s. That group leaves at 7 s, team and cast show from 9 to 14
    /// s, the last group appears at 16 s, and the sequence ends at 21 s.
    /// </summary>
    IEnumerator ShowCredits()
    {

        panel.CrossFadeAlpha(1f, 2f, false);
        yield return new WaitForSeconds(2f);
        creditsText.CrossFadeAlpha(1f, 2.5f, false);
        logoText.CrossFadeAlpha(1f, 2.5f, false);
        logo.CrossFadeAlpha(1f, 2.5f, false);
        yield return new WaitForSeconds(2f);
        loaded = true;

        yield return new WaitForSeconds(3f);
        logoText.CrossFadeAlpha(0f, 2f, false);
        logo.CrossFadeAlpha(0f, 2f, false);
        creditsText.CrossFadeAlpha(0f, 2f, false);

        yield return new WaitForSeconds(2f);
        tiiTeam.CrossFadeAlpha(1f, 2f, false);
        creditsText2.CrossFadeAlpha(1f, 2f, false);
        cast.CrossFadeAlpha(1f, 2f, false);
        creditsText21.CrossFadeAlpha(1f, 2f, false);

        yield return new WaitForSeconds(5f);
        tiiTeam.CrossFadeAlpha(0f, 2f, false);
        cast.CrossFadeAlpha(0f, 2f, false);
        creditsText2.CrossFadeAlpha(0f, 2f, false);
        creditsText21.CrossFadeAlpha(0f, 2f, false);

        yield return new WaitForSeconds(2f);
        creditsText31.CrossFadeAlpha(1f, 2f, false);
        creditsText32.CrossFadeAlpha(1f, 2f, false);
        creditsText33.CrossFadeAlpha(1f, 2f, false);
        creditsText34.CrossFadeAlpha(1f, 2f, false);

        yield return new WaitForSeconds(5f);

        GoBackHelper(0);
    }

    /// <summary>
    /// Only i == 0 starts the return; other values do nothing.
    /// </summary>
    public void GoBackHelper(int i)
    {
        if (i == 0)
        {
            StartCoroutine(GoBackInMenu());
        }
    }

    IEnumerator GoBackInMenu()
    {
        // Clearing loaded stops further key presses from starting a second return, and stopping
        // currentCoroutine ends ShowCredits if it was skipped part way.
        loaded = false;
        StopCoroutine(currentCoroutine);
        creditsText.CrossFadeAlpha(0f, 2f, false);
        tiiTeam.CrossFadeAlpha(0f, 2f, false);
        creditsText2.CrossFadeAlpha(0f, 2f, false);
        cast.CrossFadeAlpha(0f, 2f, false);
        creditsText21.CrossFadeAlpha(0f, 2f, false);
        creditsText31.CrossFadeAlpha(0f, 2f, false);
        creditsText32.CrossFadeAlpha(0f, 2f, false);
        creditsText33.CrossFadeAlpha(0f, 2f, false);
        creditsText34.CrossFadeAlpha(0f, 2f, false);
        logoText.CrossFadeAlpha(0f, 2f, false);
        logo.CrossFadeAlpha(0f, 2f, false);
        // In Chapter 4, music goes to MusicPlay with no clip and speed 0.3, so background music
        // that is playing fades out over about 3.3 s from full volume.
        if (SceneManager.GetActiveScene().name == "Chapter 4")
        {
            ChapterLogic chapterLogic = FindObjectOfType<ChapterLogic>();
            StartCoroutine(chapterLogic.MusicPlay(chapterLogic.backgroundMusic, null, 0f, .3f));
        }

        yield return new WaitForSeconds(2f);

        // After the 2 s text fade the colors become transparent and the texts are deactivated.
        tiiTeam.color = new Color(1, 1, 1, 0);
        creditsText.color = new Color(1, 1, 1, 0);
        cast.color = new Color(1, 1, 1, 0);
        creditsText2.color = new Color(1, 1, 1, 0);
        creditsText21.color = new Color(1, 1, 1, 0);
        creditsText31.color = new Color(1, 1, 1, 0);
        creditsText32.color = new Color(1, 1, 1, 0);
        creditsText33.color = new Color(1, 1, 1, 0);
        creditsText34.color = new Color(1, 1, 1, 0);

        // Outside Chapter 4 the panel fades away and the cursor returns; in Chapter 4 it stays
        // black for the scene change.
        if (SceneManager.GetActiveScene().name != "Chapter 4")
        {
            panel.CrossFadeAlpha(0f, 2f, false);
            Cursor.visible = true;
        }

        tiiTeam.gameObject.SetActive(false);
        creditsText.gameObject.SetActive(false);
        cast.gameObject.SetActive(false);
        creditsText21.gameObject.SetActive(false);
        creditsText2.gameObject.SetActive(false);
        creditsText31.gameObject.SetActive(false);
        creditsText32.gameObject.SetActive(false);
        creditsText33.gameObject.SetActive(false);
        creditsText34.gameObject.SetActive(false);

        yield return new WaitForSeconds(2f);

        if (SceneManager.GetActiveScene().name != "Chapter 4")
        {
            panel.gameObject.SetActive(false);
        }

        // Loading waits a further 2 s, with the panel still black.
        if (SceneManager.GetActiveScene().name == "Chapter 4")
        {
            menuLogic.LoadChapter(0);
        }
    }


    /// <summary>
    /// Skipping works only in the Menu scene and only while loaded is set, so this Update never
    /// shortens credits in other scenes.
    /// </summary>
    void Update()
    {
        if (loaded)
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
            {
                if (SceneManager.GetActiveScene().name == "Menu")
                {
                    Cursor.visible = true;
                    GoBackHelper(0);
                }
            }
        }
    }
}
