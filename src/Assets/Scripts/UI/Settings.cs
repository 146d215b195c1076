/*
 * Runs a settings panel that lists resolutions from a Resolutions component in a dropdown, applies
 * the chosen one fullscreen, and fades the panel in and out. LaunchSettings fades in the panel
 * image, shows the controls, builds the list, zeroes the alpha of each child Text and Image, then
 * sets fadeIn to 1. Update reads fadeIn every frame and changes alpha by 0.5 per second until it
 * sets fadeIn back to 0. MainMenu sets fadeIn to -1 and waits for that reset before hiding the
 * controls.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using Random = UnityEngine.Random;


public class Settings : MonoBehaviour
{
    /// <summary>
    /// Its goodResolutions list backs the dropdown, so option i stands for goodResolutions[i].
    /// </summary>
    Resolutions resolutions;
    public Image mainPanel;
    public Button mainMenuButton;
    public Dropdown availableResolutions;
    public Button apply;
    public Text choose;
    /// <summary>
    /// Fade state read by Update: 1 fades in, -1 fades out, 0 does nothing.
    /// </summary>
    public int fadeIn;
    void Start()
    {

        resolutions = FindObjectOfType<Resolutions>();

    }
    public void CreateResolutionList()
    {
        availableResolutions.ClearOptions();
        // Stays 0, the first entry, when no resolution matches the current screen.
        availableResolutions.value = 0;
        print("£££");
        if (resolutions != null)
        {
            for (int i = 0; i < resolutions.goodResolutions.Count; i++)
            {
                Dropdown.OptionData option = new Dropdown.OptionData();
                string res = resolutions.goodResolutions[i].ToString();
                // Unity formats a resolution like "1920 x 1080 @ 60Hz"; cutting from one character
                // before '@' drops the space and refresh rate, leaving "1920 x 1080".
                option.text = res.Remove(res.IndexOf('@')-1);
                // The float cast avoids integer division: 1920/1080 gives 1.777, inside 1.77–1.78,
                // so "(16:9)" is added. Ratios outside every band get no label.
                float actualRatio = (float)resolutions.goodResolutions[i].width / resolutions.goodResolutions[i].height;
                if (actualRatio >= 1.77f && actualRatio <= 1.78f)
                {
                    option.text += " (16:9)";
                }
                else if (actualRatio >= 1.66f && actualRatio <= 1.67f)
                {
                    option.text += " (5:3)";
                }
                else if (actualRatio >= 1.59f && actualRatio <= 1.61f)
                {
                    option.text += " (16:10)";
                }
                else if (actualRatio >= 1.33f && actualRatio <= 1.34f)
                {
                    option.text += " (4:3)";
                }
                else if (actualRatio >= 1.25f && actualRatio <= 1.26f)
                {
                    option.text += " (5:4)";
                }
                print(resolutions.goodResolutions[i].ToString());
                availableResolutions.options.Add(option);
                // Selects the entry matching the current screen size; if several match, the last
                // one wins.
                if (resolutions.goodResolutions[i].width == Screen.width)
                {
                    if (resolutions.goodResolutions[i].height == Screen.height)
                    {
                        availableResolutions.value = i;

                    }
                }
                availableResolutions.RefreshShownValue();

                // Turns Apply off as each option is added, so building the list leaves nothing
                // waiting to be applied.
                apply.interactable = false;
            }
        }
    }

    public void ApplyResolution()
    {
        // Uses the dropdown index directly as the list index, so the options must still be in
        // goodResolutions order.
        Screen.SetResolution(resolutions.goodResolutions[availableResolutions.value].width, resolutions.goodResolutions[availableResolutions.value].height, true);
        apply.interactable = false;
    }
    public void MainMenuHelper()
    {
        // Passes the current screen size to the Resolutions component before the panel fades out.
        resolutions.ResolutionWrite(Screen.width, Screen.height);
        StartCoroutine(MainMenu());
    }
    public void LaunchSettingsHelper()
    {
        StartCoroutine(LaunchSettings());
    }
    public IEnumerator LaunchSettings()
    {
        // Alpha is set to 0 at once so the 2.5 second fade starts from transparent.
        mainPanel.CrossFadeAlpha(0, 0.0f, false);
        mainPanel.gameObject.SetActive(true);
        mainPanel.CrossFadeAlpha(1, 2.5f, false);
        yield return new WaitForSeconds(2.5f);
        choose.gameObject.SetActive(true);
        mainMenuButton.gameObject.SetActive(true);
        apply.gameObject.SetActive(true);
        apply.interactable = false;
        availableResolutions.gameObject.SetActive(true);
        availableResolutions.interactable = true;
        CreateResolutionList();

        // Done after activation so Update's fade-in raises every child from 0.
        foreach (Text t in transform.GetComponentsInChildren<Text>())
        {
            t.color = new Color(t.color.r, t.color.g, t.color.b, 0);
        }
        foreach (Image im in transform.GetComponentsInChildren<Image>())
        {
            im.color = new Color(im.color.r, im.color.g, im.color.b, 0);
        }
        fadeIn = 1;
    }
    public IEnumerator MainMenu()
    {
        availableResolutions.interactable = false;
        fadeIn = -1;
        // Waits until Update finds the choose text below 0.01 alpha and sets fadeIn to 0.
        yield return new WaitUntil(() => fadeIn == 0);
        choose.gameObject.SetActive(false);
        apply.gameObject.SetActive(false);
        mainMenuButton.gameObject.SetActive(false);
        availableResolutions.gameObject.SetActive(false);
        mainPanel.CrossFadeAlpha(0, 2.5f, false);
        yield return new WaitForSeconds(2.5f);
        mainPanel.gameObject.SetActive(false);
    }
    /// <summary>
    /// Enables Apply; CreateResolutionList and ApplyResolution turn it off again.
    /// </summary>
    public void ValueChanged()
    {
        apply.interactable = true;
    }

    private void Update()
    {
        // The choose text's alpha, not each text's own, decides when to stop; at 0.5 per second a
        // full fade takes about 2 seconds.
        if (fadeIn == -1)
        {
            foreach (Text t in transform.GetComponentsInChildren<Text>())
            {
                if (choose.color.a >= 0.01f)
                {
                    t.color -= new Color(0, 0, 0, 0.5f) * Time.deltaTime;
                }
                else
                {
                    fadeIn = 0;
                    break;
                }
            }
            // Images fade only while fadeIn is still -1, so they stop whenever the texts finish,
            // even short of 0.
            foreach (Image im in transform.GetComponentsInChildren<Image>())
            {
                if (im.color.a >= 0.01f)
                {
                    im.color -= new Color(0, 0, 0, 0.5f) * Time.deltaTime;
                }

            }
        }
        if (fadeIn == 1)
        {
            foreach (Text t in transform.GetComponentsInChildren<Text>())
            {
                if (choose.color.a <= 0.99f)
                {
                    t.color += new Color(0, 0, 0, 0.5f) * Time.deltaTime;
                }
                else
                {
                    fadeIn = 0;
                    break;
                }
            }
            // Unlike the fade-out, this search also includes inactive Images, since true is
            // passed.
            foreach (Image im in transform.GetComponentsInChildren(typeof(Image), true))
            {
                if (im.color.a <= 0.99f)
                {
                    im.color += new Color(0, 0, 0, 0.5f) * Time.deltaTime;
                }
            }
        }
    }
}
