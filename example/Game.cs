// The host's part of Unity: starts a game at its first scene, has the scenes built, runs the frames,
// turns typed commands into the player's presses and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.ImageEffects;
using Object = UnityEngine.Object;

public class Game
{
    /// <summary>
    /// Every report goes to this writer, one line each.
    /// </summary>
    readonly TextWriter output;
    /// <summary>
    /// Remembers the last subtitle so that a line is printed only when the shown subtitle changes.
    /// </summary>
    string lastSubtitle = "";
    /// <summary>
    /// Counts the stored achievements already reported. The constructor starts it at the current
    /// count, so earlier ones are not printed again.
    /// </summary>
    int achievementsShown;
    static bool quitRequested;

    /// <summary>
    /// The static constructor subscribes once, so each Game created later shares the flag and
    /// resets it itself.
    /// </summary>
    static Game() => Application.quitting += () => quitRequested = true;

    public bool quit => quitRequested;

    public Game(TextWriter output)
    {
        this.output = output;
        quitRequested = false;
        Engine.Reset();
        // Each built scene is reported before Scenes.Build builds it.
        Engine.sceneBuilder = name =>
        {
            output.WriteLine("scene: " + name);
            Scenes.Build(name);
        };
        achievementsShown = SteamUserStats.Stored.Count;
    }

    // Starts at the game's first scene, then goes on to SCENE as the menu would.
    public void Start(string scene)
    {
        // Names starting with "Obvodex" start from the exhibit menu. All other names start from
        // the regular menu.
        bool exhibit = scene.StartsWith("Obvodex");
        string first = exhibit ? "Obvodex Menu" : "Menu";
        Engine.LoadScene(first);
        Frame();
        if (scene == first) return;
        if (exhibit)
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
        else if (scene.StartsWith("Chapter ") && int.TryParse(scene.Substring(8), out int chapter))
            Object.FindObjectOfType<MenuLogic>().LoadChapter(chapter);
        else
            throw new ArgumentException("no such scene: " + scene);
        Frame();
        Frame();
    }

    /// <summary>
    /// Runs one engine frame, then reports a changed subtitle and any new achievements.
    /// </summary>
    public void Frame()
    {
        Engine.Frame();
        ChapterLogic logic = Object.FindObjectOfType<ChapterLogic>();
        // A hidden subtitle counts as empty. A line shown, hidden and shown again, such as "Hi",
        // "" and "Hi", is printed twice.
        string subtitle = logic != null && logic.subtitles.gameObject.activeInHierarchy ? logic.subtitles.text : "";
        if (subtitle != lastSubtitle && subtitle != "") output.WriteLine("subtitle: " + subtitle);
        lastSubtitle = subtitle;
        for (; achievementsShown < SteamUserStats.Stored.Count; achievementsShown++)
            output.WriteLine("achievement: " + SteamUserStats.Stored[achievementsShown]);
    }

    public void Wait(float seconds)
    {
        // Runs round(seconds / deltaTime) frames, for example 2 s at 0.02 gives 100 frames, and
        // stops early once the game quits.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !quit; i++) Frame();
    }

    // Runs one typed command; false once the game is over.
    public bool Run(string line)
    {
        // The line splits at its first space only. `click "Start Chat"` gives the verb click and,
        // after quotes are trimmed, the rest Start Chat.
        string[] words = line.Trim().Split(' ', 2);
        string verb = words[0], rest = words.Length > 1 ? words[1].Trim().Trim('"') : "";
        switch (verb)
        {
            case "": break;
            // quit ends the run directly. Every other command returns false only once the
            // application is quitting.
            case "quit": return false;
            case "wait": Wait(Number(rest)); break;
            case "key": Key(rest); break;
            case "click": if (rest == "") MouseClick(); else ClickButton(rest); break;
            case "look": Turn(rest, false); break;
            case "walk": Turn(rest, true); break;
            case "slider": Set<Slider>(rest, (s, v) => s.value = v); break;
            case "choose": Set<Dropdown>(rest, (d, v) => d.value = (int)v); break;
            case "show": if (rest == "") ShowScreen(); else ShowObject(rest); break;
            default: output.WriteLine("unknown command: " + verb); break;
        }
        return !quit;
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    void Key(string name)
    {
        // The key name ignores case, so "tab" finds KeyCode.Tab.
        if (!Enum.TryParse(name, true, out KeyCode key)) { output.WriteLine("no such key: " + name); return; }
        // After the press two frames run, then the check reports whether any code read the key.
        Input.PressKey(key);
        Frame();
        Frame();
        if (!Input.WasRead(key)) output.WriteLine("nothing took key " + key);
    }

    void MouseClick()
    {
        Input.PressMouseButton(0);
        Frame();
        if (!Input.WasRead(0)) output.WriteLine("nothing took the click");
    }

    void ClickButton(string name)
    {
        // Among the same-named objects with a Button, shown ones sort first because true orders
        // above false. The result is null when there is none.
        Button button = Engine.AllObjects.Where(o => o.name == name).Select(o => o.GetComponent<Button>())
            .Where(b => b != null).OrderByDescending(Shown).FirstOrDefault();
        if (button == null) output.WriteLine("no button " + name);
        else if (Takes(button, name)) button.onClick.Invoke();
        Frame();
    }

    // A control takes the player's input only while it is shown and interactable and the cursor is visible.
    bool Takes(Selectable control, string name)
    {
        // Only the first failing reason is reported: hidden, then not interactable, then hidden
        // cursor.
        string refused = !Shown(control) ? " is hidden" : !control.interactable ? " is not interactable" : !Cursor.visible ? ": the cursor is hidden" : null;
        if (refused != null) output.WriteLine(name + refused);
        return refused == null;
    }

    void Turn(string name, bool walk)
    {
        GameObject target = Find(name);
        FirstPersonController player = Object.FindObjectOfType<FirstPersonController>();
        if (target == null || player == null) { output.WriteLine("nothing to " + (walk ? "walk" : "look") + " at: " + name); return; }
        if (!walk)
        {
            if (!player.Look(target.transform.position)) output.WriteLine("the view doesn't turn");
            Frame();
            return;
        }
        if (!player.WalkTo(target.transform.position)) { output.WriteLine("the player can't walk"); return; }
        // Walking runs at most 1500 frames, stopping once the player stops walking or the game
        // quits.
        for (int i = 0; i < 1500 && player.walking && !quit; i++) Frame();
    }

    void Set<T>(string args, Action<T, float> set) where T : Selectable
    {
        // The value follows the last space. `slider "Mouse X" 3.5` reaches here as `Mouse X" 3.5`,
        // which gives the name Mouse X and the value 3.5. Without a space, the control is not
        // found.
        int cut = args.LastIndexOf(' ');
        string name = cut < 0 ? args : args.Substring(0, cut).Trim('"');
        T control = cut < 0 ? null : Find(name)?.GetComponent<T>();
        if (control == null) { output.WriteLine("no " + typeof(T).Name.ToLower() + " " + args); return; }
        if (Takes(control, name)) set(control, Number(args.Substring(cut + 1)));
        Frame();
    }

    /// <summary>
    /// Prefers an active object among those with the name, and otherwise returns an inactive one.
    /// </summary>
    static GameObject Find(string name) =>
        Engine.AllObjects.Where(o => o.name == name).OrderByDescending(o => o.activeInHierarchy).FirstOrDefault();

    // Hidden: inactive, or on a phone that is down.
    static bool Shown(Component c)
    {
        if (!c.gameObject.activeInHierarchy) return false;
        for (Transform t = c.transform; t != null; t = t.parent)
            if (t.GetComponent<Animator>() is Animator a && !a.GetBool("Out") && t.GetComponent<Phone>() != null) return false;
        return true;
    }

    /// <summary>
    /// Needs an effective alpha above 0.01, so a text with colour alpha 0 is not visible.
    /// </summary>
    static bool Visible(Graphic g) => Shown(g) && g.enabled && g.color.a * g.crossFadeAlpha > 0.01f;

    void ShowScreen()
    {
        // Button captions are left out here and listed with their buttons below. Line breaks print
        // as " / ".
        foreach (Text t in Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Visible(t) && t.GetComponent<Button>() == null))
            output.WriteLine($"text {t.name}: {t.text.Replace("\n", " / ")}");
        // Only buttons with a non-empty caption of their own are listed, so a button with an empty
        // caption such as "Oval" never appears.
        foreach (Button b in Object.FindObjectsOfType<Button>().Where(b => Shown(b) && b.GetComponent<Text>()?.text is string caption && caption != ""))
            output.WriteLine($"button {b.name}: {b.GetComponent<Text>().text}" + (b.interactable ? "" : " (not interactable)"));
        foreach (Dropdown d in Object.FindObjectsOfType<Dropdown>().Where(Shown))
            output.WriteLine($"dropdown {d.name}: " + string.Join(" | ", d.options.Select((o, i) => (i == d.value ? "*" : "") + o.text))
                + (d.interactable ? "" : " (not interactable)"));
        // 3D labels print under their parent's name. Distinct merges a thing's front and back
        // labels, which carry the same text, into one line.
        foreach (string label in Object.FindObjectsOfType<TextMesh>().Where(m => m.text != "" && m.GetComponent<MeshRenderer>().sharedMaterial.color.a > 0.01f)
            .Select(m => $"label {m.transform.parent?.name}: {m.text.Replace("\n", " / ")}").Distinct())
            output.WriteLine(label);
    }

    void ShowObject(string name)
    {
        GameObject go = Find(name);
        if (go == null) { output.WriteLine("nothing named " + name); return; }
        Transform t = go.transform;
        output.WriteLine($"{go.name}: {(go.activeInHierarchy ? "active" : "inactive")}, position {t.position}, rotation {t.eulerAngles}, scale {t.localScale}");
        if (go.GetComponent<MeshRenderer>() is MeshRenderer r)
            output.WriteLine($"  material {r.sharedMaterial.name} {r.sharedMaterial.color}");
        if (go.GetComponent<SpriteRenderer>() is SpriteRenderer s)
            output.WriteLine($"  sprite {s.sprite?.name ?? "none"} {s.color}");
        foreach (Light l in go.GetComponentsInChildren<Light>(true))
            output.WriteLine($"  light {(l.enabled && l.gameObject.activeInHierarchy ? "on" : "off")}, intensity {l.intensity:F2}, {l.color}");
        if (go.GetComponent<Graphic>() is Graphic g)
            output.WriteLine($"  {(g is Text x ? "text \"" + x.text + "\", " : "")}color {g.color}, alpha {g.crossFadeAlpha:F2}"
                + (g is Image ? $", size {g.rectTransform.sizeDelta.x:F0} x {g.rectTransform.sizeDelta.y:F0}" : ""));
        if (go.GetComponent<AudioSource>() is AudioSource a)
            output.WriteLine($"  audio {a.clip?.name ?? "none"}, {(a.isPlaying ? "playing" : "not playing")}, volume {a.volume:F2}{(a.mute ? ", muted" : "")}");
        if (go.GetComponent<Fisheye>() is Fisheye f)
            output.WriteLine($"  fisheye strength {f.strengthX:F3} x {f.strengthY:F3}");
    }
}
