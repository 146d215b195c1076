/*
 * Fades a full-screen panel and a chapter title through CrossFadeAlpha: panel alpha 0 uncovers the
 * scene and alpha 1 covers it over 2 or 2.5 s, while the text fades over 2 or 3 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChapterPanel : MonoBehaviour
{

    public Image panel;
    public Text chapterText;

    // Use this for initialization
    void Awake()
    {
        // Hides the title at once.
        chapterText.CrossFadeAlpha(0f, 0f, false);
    }

    public void FadeIn()
    {
        panel.GetComponent<Image>().CrossFadeAlpha(0f, 2f, false);
    }

    public void FadeOut()
    {
        panel.GetComponent<Image>().CrossFadeAlpha(1f, 2f, false);
    }

    public void FadeOutLonger()
    {
        panel.GetComponent<Image>().CrossFadeAlpha(1f, 2.5f, false);
    }

    public void TextFadeOut()
    {
        chapterText.CrossFadeAlpha(0f, 2f, false);
    }

    public void TextFadeIn()
    {
        chapterText.CrossFadeAlpha(1f, 2f, false);
    }

    public void TextFadeInLonger()
    {
        chapterText.CrossFadeAlpha(1f, 3f, false);
    }


    // Update is called once per frame
    void Update()
    {

    }
}
