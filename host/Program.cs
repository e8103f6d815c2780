// The start: it does the Unity player's part. It registers the scene builders, builds the root scene
// "_MainMenu", runs frames and takes one command a line from standard input (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using EnhancedUI.EnhancedScroller;
using Lanretor.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Entry point that feeds standard input to Player one command per line and prints whatever each
/// command returns.
/// </summary>
public static class Program
{
    /// <summary>
    /// The optional first argument names the scene to boot; with none the root scene is built.
    /// Reading stops at end of input or right after a quit command, and the exit code is always 0.
    /// </summary>
    public static int Main(string[] args)
    {
        // Both the default for new threads and the current thread use the invariant culture, so
        // numbers print and parse alike on any machine; "0.5" is one half everywhere, and
        // Argument's int.TryParse follows this setting too.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Player.Boot(args.Length > 0 ? args[0] : GameManager.ROOT_SCENE);
        Console.WriteLine("ready");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Execute reads words[0] before its try block, so a blank line would throw there
            // uncaught; skipping it here avoids that.
            if (line.Trim().Length == 0) continue;
            string output = Player.Execute(line);
            if (output.Length > 0) Console.Write(output);
            if (Player.HasQuit) break;
        }
        // Input that ends without quit still runs quit, so OnApplicationQuit is broadcast and the
        // engine reset; the "bye" it returns is not printed.
        if (!Player.HasQuit) Player.Execute("quit");
        return 0;
    }
}

/// <summary>
/// Runs the game as the Unity player would: scenes, frames and the device's inputs.
/// </summary>
public static class Player
{
    /// <summary>
    /// Set only by the quit command and cleared again by Boot.
    /// </summary>
    public static bool HasQuit { get; private set; }

    /// <summary>Starts a new session: every object and service session is dropped, then the first scene is built.</summary>
    public static void Boot(string firstScene = GameManager.ROOT_SCENE)
    {
        // The engine and the PlayFab credentials are cleared before the scene builders are
        // registered, so nothing of an earlier session carries over; one frame then runs so the
        // first scene is stepped once before any command.
        HasQuit = false;
        Engine.Reset();
        PlayFab.PlayFabClientAPI.ForgetAllCredentials();
        Facebook.Unity.FB.AppStarted();
        Scenes.Register();
        SceneManager.LoadScene(firstScene);
        Frames(1);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step();
    }

    public static void Wait(float seconds)
    {
        // Seconds become whole frames, rounded up and never fewer than one: with a frame time of
        // 0.25, waiting 0.6 gives ceil(2.4) = 3 frames and waiting 0 still gives 1.
        Frames(Math.Max(1, (int)Math.Ceiling(seconds / Engine.FrameTime)));
    }

    /// <summary>
    /// Finds an active object by its path in the hierarchy (or its name). Among siblings of one
    /// name, "Name[2]" is the third.
    /// </summary>
    public static GameObject Find(string path)
    {
        // A path with an index cannot go to GameObject.Find, so only a plain path tries it first;
        // if that finds nothing the hierarchy is walked part by part below.
        GameObject g = path.Contains("[") ? null : GameObject.Find(path);
        if (g == null)
        {
            // The walk starts from the root transforms; level is a lazy query, so each step reads
            // the children of the match made in the step before.
            IEnumerable<Transform> level = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null);
            foreach (string part in path.Split('/'))
            {
                string name = part.Split('[')[0];
                // "Row[2]" gives the name "Row" and index 2; a part without brackets takes index
                // 0, and a non-number in brackets throws FormatException, which Execute prints as
                // an error.
                int index = part.Contains("[") ? int.Parse(part.Split('[', ']')[1]) : 0;
                // Only active siblings are counted, so an object's index shifts when an earlier
                // sibling of the same name is hidden.
                Transform match = level.Where(t => t.name == name && t.gameObject.activeInHierarchy).Skip(index).FirstOrDefault();
                // A null level marks a failed step, so the ancestor already held in g is discarded
                // below instead of being returned.
                if (match == null) { level = null; break; }
                level = match.Cast<Transform>();
                g = match.gameObject;
            }
            if (level == null) g = null;
        }
        // Execute catches this ArgumentException and prints it as an "error:" line.
        if (g == null) throw new ArgumentException("no active object " + path);
        return g;
    }

    /// <summary>Carries out one command and returns what it prints.</summary>
    public static string Execute(string line)
    {
        // Runs of spaces give no empty words; a command missing a word throws
        // IndexOutOfRangeException, which is caught below and printed.
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string command = words[0];
        // Only argument, index and format errors become "error:" lines; any other exception leaves
        // Execute and ends the host.
        try
        {
            switch (command)
            {
                case "click":
                    Button button = Find(words[1]).GetComponent<Button>();
                    // A missing, non-interactable or disabled button gets a message instead of a
                    // click, and no frame runs.
                    if (button == null || !button.interactable || !button.isActiveAndEnabled) return "not clickable: " + words[1] + "\n";
                    // Listeners are invoked directly, not through pointer handlers, and one frame
                    // follows so their effects get stepped.
                    button.onClick.Invoke();
                    Frames(1);
                    return "";
                case "wait":
                    Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return "";
                case "back":
                    // Escape is both down and up for one frame, then both sets are cleared before
                    // a second frame, so the press is seen in the first frame only.
                    Input.keysDown.Add(KeyCode.Escape);
                    Input.keysUp.Add(KeyCode.Escape);
                    Frames(1);
                    Input.keysDown.Clear();
                    Input.keysUp.Clear();
                    Frames(1);
                    return "";
                case "pause":
                case "resume":
                    // pause passes true, resume passes false.
                    Engine.Broadcast("OnApplicationPause", command == "pause");
                    Frames(1);
                    return "";
                case "trigger":
                    // "trigger A B" calls OnTriggerEnter on A with B's collider, which is null
                    // when B has none.
                    Collider other = Find(words[2]).GetComponent<Collider>();
                    if (!Engine.Call(Find(words[1]), "OnTriggerEnter", other)) return "no OnTriggerEnter on " + words[1] + "\n";
                    Frames(1);
                    return "";
                case "collide":
                    Collision collision = new Collision { collider = Find(words[2]).GetComponent<Collider>() };
                    // The velocity is set only when all three numbers follow the two paths; with
                    // one or two the collision keeps its default velocity.
                    if (words.Length > 5) collision.relativeVelocity = new Vector3(float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture), float.Parse(words[5], CultureInfo.InvariantCulture));
                    if (!Engine.Call(Find(words[1]), "OnCollisionEnter", collision)) return "no OnCollisionEnter on " + words[1] + "\n";
                    Frames(1);
                    return "";
                case "type":
                    InputField field = Find(words[1]).GetComponent<InputField>();
                    if (field == null) return "no InputField on " + words[1] + "\n";
                    // Every word after the path becomes the text joined with single spaces, so
                    // runs of spaces in the command collapse to one.
                    field.text = string.Join(" ", words.Skip(2));
                    Frames(1);
                    return "";
                case "aim":
                    // "aim PATH" sets the pressed collider and a bare "aim" clears it; no frame
                    // runs.
                    Physics.pressed = words.Length > 1 ? Find(words[1]).GetComponent<Collider>() : null;
                    return "";
                case "press":
                case "release":
                case "drag":
                    GameObject target = Find(words[1]);
                    PointerEventData pointer = new PointerEventData();
                    // Only drag takes a position, from the third and fourth words; press and
                    // release send an event with default values.
                    if (command == "drag") pointer.position = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                    // Each component on the target that implements the matching handler is called,
                    // in component order, all with the same event object.
                    foreach (Component c in target.GetComponents<Component>())
                    {
                        if (command == "press" && c is IPointerDownHandler down) down.OnPointerDown(pointer);
                        if (command == "release" && c is IPointerUpHandler up) up.OnPointerUp(pointer);
                        if (command == "drag" && c is IDragHandler drag) drag.OnDrag(pointer);
                    }
                    Frames(1);
                    return "";
                case "touch":
                    // Any word other than began, ended or canceled counts as Moved.
                    TouchPhase phase = words[1] == "began" ? TouchPhase.Began : words[1] == "ended" ? TouchPhase.Ended : words[1] == "canceled" ? TouchPhase.Canceled : TouchPhase.Moved;
                    // One touch with finger id 0 lasts exactly one frame, then the touch list is
                    // emptied again.
                    Input.touches = new[] { new Touch { fingerId = 0, phase = phase, position = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)) } };
                    Frames(1);
                    Input.touches = new Touch[0];
                    return "";
                case "event":
                    object argument = words.Length > 3 ? Argument(words[3]) : null;
                    // "event A Method [arg]" calls a method by name on A with zero or one
                    // argument; the message is returned when Engine.Call reports false.
                    if (!Engine.Call(Find(words[1]), words[2], argument == null ? new object[0] : new[] { argument })) return "no method " + words[2] + " on " + words[1] + "\n";
                    Frames(1);
                    return "";
                case "show":
                    return Show();
                case "quit":
                    Engine.Broadcast("OnApplicationQuit");
                    // The broadcast comes before the reset, while the scene's objects still exist
                    // to receive it.
                    Engine.Reset();
                    HasQuit = true;
                    return "bye\n";
                default:
                    return "unknown command: " + command + "\n";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            return "error: " + e.Message + "\n";
        }
    }

    static object Argument(string word)
    {
        // Integers are tried before floats, so "3" becomes int 3, "3.5" float 3.5, "1e3" float
        // 1000 and "abc" stays a string.
        if (int.TryParse(word, out int i)) return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
        return word;
    }

    /// <summary>The scene, the player's coins and the texts of the active objects.</summary>
    public static string Show()
    {
        StringBuilder s = new StringBuilder();
        // Loaded scenes are listed in index order joined with " + ", for example "scene: A + B".
        s.Append("scene: ").Append(string.Join(" + ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name))).Append('\n');
        // Each BaseModal object found is named; "none" is printed when there are none.
        List<string> modals = UnityEngine.Object.FindObjectsOfType<BaseModal>().Select(m => m.name).ToList();
        s.Append("modal: ").Append(modals.Count == 0 ? "none" : string.Join(", ", modals)).Append('\n');
        PlayFabManagerLine(s);
        // Coins appear only when an AccountManager is found and its SaveData is not null.
        PlayerData data = UnityEngine.Object.FindObjectOfType<AccountManager>()?.SaveData;
        if (data != null) s.Append("coins: ").Append(data.Coins).Append('\n');
        // Each scroller prints its hierarchy path and its visible cells as CellName gives them.
        foreach (EnhancedScroller scroller in UnityEngine.Object.FindObjectsOfType<EnhancedScroller>())
            s.Append("view ").Append(Path(scroller.transform)).Append(": ").Append(string.Join(", ", scroller.VisibleCellViews.Select(CellName))).Append('\n');
        // Each enabled Text is printed with its path, including those whose text is empty.
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled))
            s.Append("text ").Append(Path(text.transform)).Append(": ").Append(text.text).Append('\n');
        return s.ToString();
    }

    static void PlayFabManagerLine(StringBuilder s)
    {
        Lanretor.PlayFab.PlayFabManager playFab = Lanretor.PlayFab.PlayFabManager.Instance;
        // The line appears only while logged in, and the Facebook part only when FacebookId is not
        // empty.
        if (playFab.IsLoggedIn) s.Append("playfab: ").Append(playFab.PlayFabId).Append(playFab.FacebookId == "" ? "" : " facebook " + playFab.FacebookId).Append('\n');
    }

    /// <summary>A cell view, by its name and the art it shows.</summary>
    static string CellName(EnhancedScrollerCellView cell)
    {
        Image image = cell.GetComponentInChildren<Image>();
        // The first Image on the cell or its children supplies the sprite name, giving for example
        // "Cell Star"; without an image or sprite only the cell name shows.
        return cell.name + (image != null && image.sprite != null ? " " + image.sprite.name : "");
    }

    /// <summary>
    /// Builds "Root/Child/Leaf" recursively from the top; it has no "[n]" indices, so siblings of
    /// one name print the same path.
    /// </summary>
    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
