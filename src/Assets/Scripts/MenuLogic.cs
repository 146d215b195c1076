/*
 * Holds the player's answers across scenes and moves between scenes. It keeps its object alive
 * through scene loads, maps a chapter number to a scene name, and stores settings and answers in
 * PlayerPrefs under fixed keys. The string fields live only in memory, apart from the PlayerPrefs
 * keys of similar names such as "box".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuLogic : MonoBehaviour
{
    // the diary: the player's answers, filled in by the chapters
    public string box = "";
    public string tii = "";
    public string thing = "";
    public string opinion = "";
    public string compassion = "";
    public string areyousure = "";
    public string thisisterrible = "";
    public string trysomething = "";
    public string memories = "";
    public string allright = "";

    void Awake()
    {
        // Without this, loading the next chapter would destroy the object and the answers held in
        // its fields.
        DontDestroyOnLoad(gameObject);
    }

    public void LoadChapter(int chapter)
    {
        // 0 loads "Menu"; any other number n loads "Chapter n", so 3 loads "Chapter 3".
        if (chapter == 0)
            SceneManager.LoadScene("Menu");
        else
            SceneManager.LoadScene("Chapter " + chapter);
    }

    // kept in PlayerPrefs so that they last to the next chapter and the next run
    public int ReadSubtitlesStatus() { return PlayerPrefs.GetInt("subtitles", 1); }
    public void WriteSubtitlesStatus(int status) { PlayerPrefs.SetInt("subtitles", status); }

    /// <summary>
    /// With nothing stored, skippable reads 0, the answers read as empty strings and the object and
    /// guitar values read as 0; only subtitles default to 1, meaning on.
    /// </summary>
    public int ReadSkippableStatus() { return PlayerPrefs.GetInt("skippable", 0); }
    public void WriteSkippableStatus(int status) { PlayerPrefs.SetInt("skippable", status); }

    public string ReadBoxAnswer() { return PlayerPrefs.GetString("box", ""); }
    public void WriteBoxAnswer(string answer) { PlayerPrefs.SetString("box", answer); }

    public string ReadObjectAnswer() { return PlayerPrefs.GetString("object", ""); }
    public void WriteObjectAnswer(string answer) { PlayerPrefs.SetString("object", answer); }

    public int ReadAllObjectsValue() { return PlayerPrefs.GetInt("all_objects", 0); }
    public void WriteAllObjectsValue(int value) { PlayerPrefs.SetInt("all_objects", value); }

    public int ReadGuitarValue() { return PlayerPrefs.GetInt("guitar", 0); }
    public void WriteGuitarValue(int value) { PlayerPrefs.SetInt("guitar", value); }
}
