/*
 * Fades the pause menu's child graphics: FadeIn shows them from fully transparent over fadeTime,
 * and FadeOut fades them out and then deactivates the menu once fadeTime has passed.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

// the pause menu
public class Options : MonoBehaviour
{
    public GameObject subtitles;
    public GameObject skippable;
    public Slider mouseX;
    public Slider mouseY;
    public float fadeTime = 0.5f;

    public void FadeIn()
    {
        foreach (Graphic g in GetComponentsInChildren<Graphic>())
        {
            // The zero-time fade makes each graphic start from invisible, even if it was already
            // showing.
            g.CrossFadeAlpha(0f, 0f, true);
            g.CrossFadeAlpha(1f, fadeTime, true);
        }
    }

    public void FadeOut()
    {
        StartCoroutine(FadeOutAndHide());
    }

    IEnumerator FadeOutAndHide()
    {
        foreach (Graphic g in GetComponentsInChildren<Graphic>())
        {
            g.CrossFadeAlpha(0f, fadeTime, true);
        }
        yield return new WaitForSeconds(fadeTime);
        gameObject.SetActive(false);
    }
}
