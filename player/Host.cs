/*
 * Runs the game without a player: the constructor resets Engine, sets the data path and random
 * seed, and registers the scenes. Start loads a scene and runs its first frame. Run turns text
 * commands into pointer input, GUI clicks, key presses, waits, pause and resume broadcasts, alert
 * dismissal or quitting. Show prints a text snapshot of everything that is active. Find and Show
 * name objects with the same NameOf rule, so any path Show prints can be passed back to a command.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the Unity player's role: registers the scenes in build order, runs the frames of the
/// engine stand-in and carries out the typed commands.
/// </summary>
public class Host
{
    public Host(string dataPath, int seed)
    {
        // Engine is reset before anything else. The seed gives UnityEngine.Random the same
        // sequence on every run that uses it.
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        UnityEngine.Random.seed = seed;
        Scenes.Register();
    }

    public bool Quit { get { return Engine.QuitRequested; } }

    /// <summary>Loads the boot scene, or the named one, and runs its first frame.</summary>
    public void Start(string scene)
    {
        // With no name, scene 0 (the first registered) loads; otherwise the name is looked up.
        Engine.LoadLevel(scene == null ? 0 : Engine.SceneIndex(scene));
        Frame();
    }

    /// <summary>One frame; when it loaded a scene, one more so that the new scene has started.</summary>
    void Frame()
    {
        int level = Application.loadedLevel;
        Engine.Tick();
        if (Application.loadedLevel != level) Engine.Tick();
    }

    public void Wait(float seconds)
    {
        // The frame count is seconds divided by the step, rounded up; subtracting 0.001 stops
        // float error from adding a frame. If the step were 0.02, 0.1 seconds gives 5 frames. Zero
        // or negative seconds run none, and a quit stops the loop early.
        for (int frames = Mathf.CeilToInt(seconds / Engine.Step - 0.001f); frames > 0 && !Quit; frames--)
            if (frames > 1) Engine.Tick(); else Frame();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Run(string line)
    {
        // Splits only at the first space, so the argument keeps its inner spaces; with no argument
        // it is "".
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "show": return Show();
            case "tap":
                // Tap sends PRESS and then TAP, stopping with the error if PRESS fails. Each runs
                // a frame, so a tap takes at least two.
                string pressed = Pointer(arg, POINTER_INFO.INPUT_EVENT.PRESS);
                return pressed != "" ? pressed : Pointer(arg, POINTER_INFO.INPUT_EVENT.TAP);
            case "press": return Pointer(arg, POINTER_INFO.INPUT_EVENT.PRESS);
            case "release": return Pointer(arg, POINTER_INFO.INPUT_EVENT.TAP);
            case "click": return Click(arg);
            case "key":
                // Key names are matched ignoring case; an unknown name makes Enum.Parse throw.
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                Frame();
                return "";
            // The invariant culture means the decimal point is always ".".
            case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); return "";
            case "pause": Engine.Broadcast("OnApplicationPause", true); Frame(); return "";
            case "resume": Engine.Broadcast("OnApplicationPause", false); Frame(); return "";
            case "ok":
                if (Prime31.Alerts.Open.Count == 0) return "no alert\n";
                // Dismisses the most recent alert, the last in the list.
                Prime31.Alerts.Open.RemoveAt(Prime31.Alerts.Open.Count - 1);
                return "";
            case "quit": Application.Quit(); return "";
            default: return "unknown command: " + parts[0] + "\n";
        }
    }

    /// <summary>The live object at a hierarchy path; a name shared by siblings takes [N].</summary>
    public static GameObject Find(string path)
    {
        // Walks the path one part at a time from the root objects, moving down to the found
        // object's children. The first part with no match returns null. For example,
        // "Buttons/Menu" finds the Menu child of the Buttons root.
        IEnumerable<Transform> level = Engine.Roots().Select(g => g.transform);
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            found = level.FirstOrDefault(t => NameOf(t, level) == part);
            if (found == null) return null;
            level = found.Cast<Transform>();
        }
        return found.gameObject;
    }

    static string NameOf(Transform t, IEnumerable<Transform> siblings)
    {
        // Only names shared by siblings get an index, which counts sibling order among the
        // same-named objects. Three children called "Mission" become Mission[0], Mission[1] and
        // Mission[2].
        Transform[] same = siblings.Where(s => s.gameObject.name == t.gameObject.name).ToArray();
        return same.Length > 1 ? t.gameObject.name + "[" + Array.IndexOf(same, t) + "]" : t.gameObject.name;
    }

    string Pointer(string path, POINTER_INFO.INPUT_EVENT evt)
    {
        GameObject go = Find(path);
        AutoSpriteControlBase control = go == null ? null : go.GetComponent<AutoSpriteControlBase>();
        if (control == null) return "no control at " + path + "\n";
        // A frame runs even when the control refuses the input.
        string said = control.OnInput(evt) ? "" : path + " takes no input\n";
        Frame();
        return said;
    }

    string Click(string text)
    {
        // Finds the first GUI button with this caption. A missing one leaves the default pair,
        // whose caption is null.
        KeyValuePair<Rect, string> button = GUI.Buttons.FirstOrDefault(b => b.Value == text);
        if (button.Value == null) return "no button " + text + "\n";
        // Clicks the button's centre, then runs a full frame and one more tick.
        GUI.Click(button.Key.center);
        Frame();
        Engine.Tick();
        return "";
    }

    /// <summary>Every live text and control, GUI labels and buttons, alerts and the ad banner.</summary>
    public string Show()
    {
        StringBuilder screen = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        // The roots are copied once, so every root's [N] index comes from the same list.
        IEnumerable<Transform> roots = Engine.Roots().Select(g => g.transform).ToArray();
        foreach (Transform root in roots) Print(screen, root, NameOf(root, roots));
        foreach (string label in GUI.Labels) screen.Append("label: " + label + "\n");
        foreach (KeyValuePair<Rect, string> button in GUI.Buttons) screen.Append("button: " + button.Value + "\n");
        foreach (string alert in Prime31.Alerts.Open) screen.Append("alert: " + alert + "\n");
        AdAndroid ads = AdAndroid.getInstance();
        if (ads.Banner != null) screen.Append("ad: " + ads.Banner + "\n");
        if (ads.OfferWallOpen) screen.Append("offer wall open\n");
        // Scene-specific lines come last, after the generic ones.
        Scenes.ShowExtra(screen);
        return screen.ToString();
    }

    /// <summary>An object shows by its own active flag (Unity 3), whatever its parent's.</summary>
    static void Print(StringBuilder screen, Transform t, string path)
    {
        PrintOwn(screen, t, path);
        // Children are copied before recursing so that sibling indexes use one fixed list.
        IEnumerable<Transform> children = t.Cast<Transform>().ToArray();
        foreach (Transform child in children) Print(screen, child, path + "/" + NameOf(child, children));
    }

    /// <summary>An object above the screen's top (the HUD's parked item buttons) is off-screen.</summary>
    static void PrintOwn(StringBuilder screen, Transform t, string path)
    {
        // Inactive objects, and objects whose y is above Screen.height, print nothing of their
        // own; their children are still visited.
        if (!t.gameObject.active || t.position.y > UnityEngine.Screen.height) return;
        Renderer r = t.gameObject.renderer;
        SpriteText text = t.gameObject.GetComponent<SpriteText>();
        // A text shows only with no renderer or an enabled one.
        if (text != null && (r == null || r.enabled)) screen.Append(path + ": \"" + text.Text + "\"\n");
        UITextField field = t.gameObject.GetComponent<UITextField>();
        if (field != null) screen.Append(path + ": [" + field.Text + "]\n");
        AutoSpriteControlBase control = t.gameObject.GetComponent<AutoSpriteControlBase>();
        if (control != null)
        {
            // Suffix rule: a toggle gives its state name, a list item gives " selected" when
            // selected, and a button gives its control state unless it is NORMAL.
            string state = control is UIStateToggleBtn toggle ? " state " + toggle.StateName
                : control is UIListItem item && item.selected ? " selected"
                : control is UIButton button && button.controlState != UIButton.CONTROL_STATE.NORMAL ? " " + button.controlState : "";
            // A toggle with empty text and state On prints "path: <UIStateToggleBtn state On>". A
            // control that takes no input ends with " disabled".
            screen.Append(path + ": <" + control.GetType().Name + (control.text.Length > 0 ? " " + control.text : "") + state + (control.TakesInput ? "" : " disabled") + ">\n");
        }
        // A sprite counts only when it is not also a control and its renderer is missing or
        // enabled.
        if (t.gameObject.GetComponent<SimpleSprite>() != null && control == null && (r == null || r.enabled)) screen.Append(path + ": (sprite)\n");
        Checkbox box = t.gameObject.GetComponent<Checkbox>();
        // The box shows [x] only when the "Check" child exists and its renderer is enabled.
        if (box != null) { Transform check = t.Find("Check"); screen.Append(path + ": [" + (check != null && check.renderer.enabled ? "x" : " ") + "]\n"); }
    }
}
