/*
 * Fades the menu music when musicFadeOut is -1, lowering the volume by fadeOutSpeed each second (1
 * to 0 at 0.4 takes 2.5 s), then stops the source and resets the flag to 0.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{
    public AudioSource music;
    public int musicFadeOut; // -1 = fade out, 0 = nothing
    public float fadeOutSpeed = 0.4f;

    void Update()
    {
        if (musicFadeOut == -1)
        {
            if (music.volume > 0)
            {
                music.volume -= fadeOutSpeed * Time.deltaTime;
            }
            else
            {
                music.volume = 0;
                music.Stop();
                musicFadeOut = 0;
            }
        }
    }
}
