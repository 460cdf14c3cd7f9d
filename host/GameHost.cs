// The start: plays the engine's part. It builds the objects of each scene the game loads, runs the frames of the
// engine stand-in (UnityEngine.EngineLoop) and acts on the game as a player would: clicks, typing, keys.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class GameHost
{
    public const float FrameTime = 1f / 30f;
    public const int FramesPerCommand = 5;

    readonly string m_dataPath;
    HostInput m_input;

    public GameHost(string persistentDataPath) { m_dataPath = persistentDataPath; }

    // The device's Google account (null: none, so Play Games sign-in fails).
    public string Account { get; set; }

    // Sets the save folder, starts the stand-in save/rank web server (the fixed hosts go to it), registers the
    // scene builder and loads the first scene (AppStart), then runs frames.
    public void Start(int frames = 30)
    {
        Directory.CreateDirectory(m_dataPath);
        EngineLoop.persistentDataPath = m_dataPath;
        GooglePlayGames.PlayGamesPlatform.DeviceAccount = Account;
        EngineLoop.fixedHost = "127.0.0.1:" + new GameServer.WebServer(Path.Combine(m_dataPath, "GameServer")).port;
        EngineLoop.scenesInBuild = new List<string>(HostScenes.Names);
        EngineLoop.sceneBuilder = HostScenes.Build;
        GameObject go = new GameObject("HostInput");
        UnityEngine.Object.DontDestroyOnLoad(go);
        m_input = go.AddComponent<HostInput>();
        UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(HostScenes.Names[0]);
        RunFrames(frames);
    }

    public void RunFrames(int n)
    {
        for (int i = 0; i < n && !EngineLoop.quitRequested; i++)
        {
            try { EngineLoop.RunFrame(FrameTime); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    // A line as the player types it; returns the answer (empty when there is none), or null for quit.
    public string Command(string line)
    {
        line = line.Trim();
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        string answer;
        switch (cmd.ToLowerInvariant())
        {
            case "": return "";
            case "quit": return null;
            case "show": answer = Show(); break;
            case "click": answer = Click(arg); break;
            case "key": answer = Key(arg); break;
            case "type":
                int p = arg.IndexOf(' ');
                answer = Type(p < 0 ? arg : arg.Substring(0, p), p < 0 ? "" : arg.Substring(p + 1));
                break;
            case "frames":
                if (!int.TryParse(arg, out int n) || n < 0) return "frames needs a number";
                RunFrames(n);
                return "";
            default: return "unknown command: " + cmd + " (commands: click <path>, type <path> <text>, key <name>, frames <n>, show, quit)";
        }
        if (answer != null) RunFrames(FramesPerCommand);  // what was done ran its frames already; the game runs on either way
        return answer ?? "";
    }

    // A tap on the object as NGUI's camera sends it: press, release, click, delivered during the next frame.
    // Returns null when sent, else why not.
    public string Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return "no object at " + path;
        string why = Untouchable(go);
        if (why != null) return path + ": " + why;
        if (go.GetComponent<Collider>() != null && go.GetComponent<UIWidget>() == null && go.GetComponent<UIButton>() == null) return Tap(go, path);
        m_input.Queue(() =>
        {
            if (Untouchable(go) != null) return;
            UICamera.currentTouch = new UICamera.MouseOrTouch { current = go, pressed = go };
            UICamera.currentTouchID = -1;
            UICamera.hoveredObject = go;
            try
            {
                UICamera.Notify(go, "OnPress", true);
                UICamera.Notify(go, "OnPress", false);
                UICamera.Notify(go, "OnClick", null);
            }
            finally { UICamera.currentTouch = null; UICamera.currentTouchID = -100; }
        });
        RunFrames(FramesPerCommand);
        return null;
    }

    // A finger on a 3D object as the device sends it: the pointer at its screen point through the nearest camera that
    // sees it there, mouse button 0 (and a touch) down for a frame, then up; the game's own Input and raycast find it.
    string Tap(GameObject go, string path)
    {
        Collider col = go.GetComponent<Collider>();
        Camera[] cams = Camera.allCameras;
        Array.Sort(cams, (a, b) => b.depth.CompareTo(a.depth));
        foreach (Camera cam in cams)
        {
            Vector3 v = cam.WorldToViewportPoint(col.bounds.center);
            if (v.z <= 0f || v.x < 0f || v.x > 1f || v.y < 0f || v.y > 1f) continue;
            Rect r = cam.pixelRect;
            Vector3 p = new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, 0f);
            if (!Physics.Raycast(cam.ScreenPointToRay(p), out RaycastHit hit, cam.farClipPlane, cam.cullingMask) || hit.collider != col) continue;
            EngineLoop.SetMousePosition(p);
            EngineLoop.SetTouches(new Touch { position = p, phase = TouchPhase.Began });
            EngineLoop.KeyDown(KeyCode.Mouse0);
            RunFrames(1);
            EngineLoop.SetTouches(new Touch { position = p, phase = TouchPhase.Ended });
            EngineLoop.KeyUp(KeyCode.Mouse0);
            RunFrames(FramesPerCommand);
            return null;
        }
        return path + ": no camera sees it";
    }

    // Types the text into the input on the object (or below it) and submits it.
    public string Type(string path, string text)
    {
        GameObject go = Find(path);
        UIInput input = go == null ? null : go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>(false);
        if (go == null) return "no object at " + path;
        if (input == null) return path + ": no input there";
        m_input.Queue(() => { input.value = text; input.Submit(); });
        RunFrames(FramesPerCommand);
        return null;
    }

    // Presses and releases a key (KeyCode name; "back" is Escape, the device's back button).
    public string Key(string name)
    {
        if (name.Equals("back", StringComparison.OrdinalIgnoreCase)) name = "Escape";
        if (!Enum.TryParse(name, true, out KeyCode key) || key == KeyCode.None) return "no key " + name;
        EngineLoop.KeyDown(key);
        RunFrames(1);
        EngineLoop.KeyUp(key);
        RunFrames(FramesPerCommand);
        return null;
    }

    // The active UI objects by path, with their labels' text and what takes input.
    public string Show()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in EngineLoop.rootObjects) Walk(root.transform, root.name, sb);
        return sb.ToString().TrimEnd('\n');
    }

    static void Walk(Transform t, string path, StringBuilder sb)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string what = Describe(t.gameObject);
        if (what.Length > 0) sb.Append(path).Append(what).Append('\n');
        for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), path + "/" + t.GetChild(i).name, sb);
    }

    static string Describe(GameObject go)
    {
        var s = new StringBuilder();
        UILabel label = go.GetComponent<UILabel>();
        if (label != null && label.enabled && label.text.Length > 0) s.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        UnityEngine.UI.Text text = go.GetComponent<UnityEngine.UI.Text>();
        if (text != null && text.text.Length > 0) s.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
        UIButton button = go.GetComponent<UIButton>();
        if (button != null) s.Append(button.isEnabled ? " [button]" : " [button, disabled]");
        else if (go.GetComponent<UIButtonMessage>() != null || go.GetComponent<UIEventListener>() != null) s.Append(" [button]");
        UIInput input = go.GetComponent<UIInput>();
        if (input != null) s.Append(" [input \"").Append(input.value).Append("\"]");
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null) s.Append(toggle.value ? " [toggle on]" : " [toggle off]");
        return s.ToString();
    }

    static string Untouchable(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return "not shown";
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled) return "the button is disabled";
        Collider collider = go.GetComponent<Collider>();
        if (collider != null && !collider.enabled) return "takes no touch";
        return null;
    }

    // The object at a path from a root object ("UIRoot/UI_Title/Bt_TouchArea"); failing that, the one shown object
    // whose path ends with it.
    public GameObject Find(string path)
    {
        path = (path ?? "").Trim().Trim('/');
        if (path.Length == 0) return null;
        string[] parts = path.Split(new[] { '/' }, 2);
        GameObject found = null;
        foreach (GameObject root in EngineLoop.rootObjects)
        {
            if (root.name != parts[0]) continue;
            Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
            if (t != null && (found == null || (!found.activeInHierarchy && t.gameObject.activeInHierarchy))) found = t.gameObject;
        }
        if (found != null) return found;
        var matches = new List<GameObject>();
        foreach (GameObject root in EngineLoop.rootObjects) Match(root.transform, root.name, "/" + path, matches);
        return matches.Count == 1 ? matches[0] : null;
    }

    static void Match(Transform t, string path, string tail, List<GameObject> matches)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (path.EndsWith(tail, StringComparison.Ordinal)) matches.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++) Match(t.GetChild(i), path + "/" + t.GetChild(i).name, tail, matches);
    }
}

// Runs the player's queued actions at the start of a frame's updates, where NGUI's camera handles touches.
public class HostInput : MonoBehaviour
{
    readonly List<Action> m_actions = new List<Action>();
    public void Queue(Action a) { m_actions.Add(a); }

    void Update()
    {
        Action[] now = m_actions.ToArray();
        m_actions.Clear();
        foreach (Action a in now)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
