// The host's part: what the engine does when it loads a scene and runs it. It builds the scenes as
// placeholders in code, runs the frame loop and reads typed commands (README).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;

public static class Host
{
    /// <summary>
    /// Index 0 is "Menu" and "Level1" to "Level12" follow, so Level i has build index i; for
    /// example, "scene 3" loads Level3.
    /// </summary>
    public static readonly string[] Build = new[] { "Menu" }.Concat(Enumerable.Range(1, 12).Select(i => "Level" + i)).ToArray();
    /// <summary>
    /// Lets GetMethod find private as well as public instance methods, so scripts' private Start,
    /// Update and trigger methods are reached.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Behaviours whose Start has run in this scene; Load empties it, so Start runs again for a new
    /// scene's objects.
    /// </summary>
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Child-to-parent links, which only the host keeps; Shown walks them, and Make is the only
    /// place that adds one.
    /// </summary>
    static Dictionary<GameObject, GameObject> parents = new Dictionary<GameObject, GameObject>();

    static Host()
    {
        // Set before any command runs, so SceneManager.LoadScene(int) and LoadSceneAsync(int) look
        // up these names.
        SceneManager.scenesInBuild = Build;
    }

    public static void Main()
    {
        Load("Menu");
        // The loop ends on "quit", on the end of input, or once a script has called
        // Application.Quit.
        for (string line; !Application.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            try
            {
                // A bad number, a missing argument or an unknown object throws here, and the
                // message is printed without ending the loop.
                Do(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
    }

    public static void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces don't shift the arguments; a[0] is the
        // command, and a missing argument throws IndexOutOfRangeException.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (a.FirstOrDefault())
        {
            case "frames":
                // "frames 0" or a negative count runs no frame.
                for (int i = int.Parse(a[1]); i > 0; i--) Frame();
                break;
            case "key":
                // The key goes in before the frame and Frame clears it at the end, so GetKeyDown
                // is true for exactly one frame.
                Input.keysDown.Add(Enum.Parse<KeyCode>(a[1]));
                Frame();
                break;
            case "axis":
                // Every word between the command and the last one makes the axis name, so "axis
                // Mouse X 0.5" sets "Mouse X" to 0.5; the value stays until set again, and no
                // frame runs.
                Input.axes[string.Join(" ", a[1..^1])] = Number(a[^1]);
                break;
            case "click":
                Click(Find(a[1]), a[2]);
                break;
            case "slide":
                // FindObjectOfType looks only at active objects, so this needs the Menu scene.
                Menu menu = UnityEngine.Object.FindObjectOfType<Menu>();
                menu.SliderCam.value = Number(a[1]);
                // Called directly, in place of the slider's change event.
                menu.SpeedCmVCam();
                break;
            case "touch":
                // The last two arguments are screen coordinates; the joystick's handler runs at
                // once and no frame runs.
                Touch(Find(a[1]).GetComponent<Joystick>(), a[2], new PointerEventData { position = new Vector2(Number(a[3]), Number(a[4])) });
                break;
            case "enter":
                Enter(a[1]);
                break;
            case "scene":
                // Both calls only queue the load at progress 0.9, so the frame that follows
                // switches the scene at its end; "Joystick" can only be reached by name, since
                // Build does not list it.
                if (int.TryParse(a[1], out int index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(a[1]);
                Frame();
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// One frame of 0.02 s, in the engine's order.
    /// </summary>
    public static void Frame()
    {
        // Runs first, so behaviours that were built or shown since the last frame get Start before
        // their first FixedUpdate or Update.
        StartAll();
        // With timeScale 0 there is no FixedUpdate and nothing moves, while Update, LateUpdate and
        // coroutines still run.
        if (Time.timeScale > 0)
        {
            Call("FixedUpdate");
            foreach (Rigidbody body in Active<Rigidbody>())
            {
                // One Euler step: a velocity of (0, 0, 5) moves the body 0.1 a frame; only
                // FreezePositionY is applied.
                Vector3 position = body.transform.position + body.velocity * Time.fixedDeltaTime;
                if (body.constraints.HasFlag(RigidbodyConstraints.FreezePositionY)) position.y = body.transform.position.y;
                body.transform.position = position;
            }
            foreach (NavMeshAgent agent in Active<NavMeshAgent>().Where(a => a.enabled && a.hasPath))
            {
                // Moves at most speed × 0.02 toward the destination, 0.07 for the default 3.5, and
                // the clamp lands it exactly on a closer destination.
                agent.transform.position += Vector3.ClampMagnitude(agent.destination - agent.transform.position, agent.speed * Time.fixedDeltaTime);
            }
        }
        Call("Update");
        // Active is listed anew for each call, so an object hidden during Update gets no
        // LateUpdate.
        Call("LateUpdate");
        // A copy is walked because a step can start a coroutine, which adds to the list; a new one
        // is first stepped on the next frame.
        foreach (IEnumerator routine in MonoBehaviour.coroutines.ToList())
        {
            // A wait within a ten-thousandth of a second of its end is over, so float steps add no frame.
            bool waiting = routine.Current is WaitForSeconds wait && (wait.seconds -= Time.deltaTime) > 0.0001f;
            // Any yield other than a running WaitForSeconds resumes on the next frame; a finished
            // routine, or one that throws, is removed.
            if (!waiting && !Run(() => routine.MoveNext())) MonoBehaviour.coroutines.Remove(routine);
        }
        Input.keysDown.Clear();
        AsyncOperation load = SceneManager.loading;
        // LoadSceneAsync starts at 0 and reaches 0.3, 0.6 and 0.9 over three frames, and the
        // switch comes at the end of the fourth; LoadScene starts at 0.9 and switches in the same
        // frame.
        if (load != null && load.progress < 0.9f)
        {
            load.progress = Math.Min(0.9f, load.progress + 0.3f);
        }
        else if (load != null)
        {
            load.isDone = true;
            Load(load.sceneName);
        }
    }

    /// <summary>
    /// Replaces the scene's objects and coroutines by the named scene's, and starts them.
    /// </summary>
    public static void Load(string name)
    {
        // Cleared first, so an unknown name drops the load instead of retrying it every frame.
        SceneManager.loading = null;
        // "Joystick" is not in Build, so its buildIndex comes out as -1.
        if (!Build.Contains(name) && name != "Joystick")
        {
            Console.WriteLine("no scene " + name);
            return;
        }
        // The old scene's objects, coroutines, Start records and parent links all go before the
        // new scene is built; each new GameObject adds itself to SceneManager.objects.
        SceneManager.objects.Clear();
        MonoBehaviour.coroutines.Clear();
        started.Clear();
        parents.Clear();
        SceneManager.active = new Scene { name = name, buildIndex = Array.IndexOf(Build, name) };
        // Level1 to Level12 all get the same level scene.
        if (name == "Menu") MenuScene(); else if (name == "Joystick") JoystickScene(); else LevelScene();
        Console.WriteLine("scene " + name);
        // Only shown behaviours start here; a hidden one starts at the first StartAll after it is
        // shown.
        StartAll();
    }

    public static GameObject Find(string name)
    {
        // Takes the first object with that name in scene order.
        return SceneManager.objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    /// <summary>
    /// Shown when it and every parent are active.
    /// </summary>
    public static bool Shown(GameObject o)
    {
        // For example, SliderCam's own object is active, but it stays hidden while
        // PanelSettingPrivacyPolicy, built inactive, is off.
        return o.activeSelf && (!parents.TryGetValue(o, out GameObject parent) || Shown(parent));
    }

    static float Number(string text)
    {
        // The invariant culture makes "0.5" parse the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static List<T> Active<T>()
    {
        // Components come in scene order and then component order, and the list is a copy, so
        // scripts can add objects while it is walked.
        return SceneManager.objects.Where(Shown).SelectMany(o => o.components).OfType<T>().ToList();
    }

    /// <summary>
    /// A script's error is printed and the frame goes on, as in the engine.
    /// </summary>
    static bool Run(Func<bool> step)
    {
        try
        {
            return step();
        }
        catch (Exception e)
        {
            // Invoke wraps a script's exception in a TargetInvocationException, so the inner one
            // carries the script's own message; false ends a coroutine.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            return false;
        }
    }

    static void Call(MonoBehaviour behaviour, string method, params object[] args)
    {
        MethodInfo info = behaviour.GetType().GetMethod(method, Any);
        // A method that is missing is skipped without a message; arguments that don't fit its
        // parameters make Invoke throw, and Run prints that.
        if (info != null) Run(() => { info.Invoke(behaviour, args); return true; });
    }

    static void Call(string method)
    {
        foreach (MonoBehaviour behaviour in Active<MonoBehaviour>()) Call(behaviour, method);
    }

    static void StartAll()
    {
        // started.Add both filters and records: it is true only the first time, so each
        // behaviour's Start runs once per scene.
        foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(started.Add)) Call(behaviour, "Start");
    }

    static void Click(GameObject o, string method)
    {
        Button button = o.GetComponent<Button>();
        // GetMethod without flags finds only public methods, and Type.EmptyTypes asks for one with
        // no parameters.
        MonoBehaviour target = o.components.OfType<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(method, Type.EmptyTypes) != null);
        // An object with no Button can still be clicked; a locked button or a hidden object
        // refuses.
        if (!Shown(o) || button != null && !button.interactable || target == null)
        {
            Console.WriteLine("can't click " + o.name + " " + method);
            return;
        }
        Call(target, method);
    }

    static void Touch(Joystick joystick, string phase, PointerEventData pointer)
    {
        // If the object has no Joystick, this throws NullReferenceException, and Main prints it.
        if (phase == "down") joystick.OnPointerDown(pointer);
        else if (phase == "drag") joystick.OnDrag(pointer);
        else if (phase == "up") joystick.OnPointerUp(pointer);
        else Console.WriteLine("unknown touch: " + phase);
    }

    static void Enter(string tag)
    {
        // Only objects whose own activeSelf is true are found; parents are not checked here.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject other = GameObject.FindGameObjectWithTag(tag);
        if (player == null || other == null || !player.GetComponent<Collider>().enabled)
        {
            Console.WriteLine("no contact with " + tag);
            return;
        }
        // Every MonoBehaviour on the player gets the other object's collider, as a trigger contact
        // would deliver it.
        foreach (MonoBehaviour behaviour in player.components.OfType<MonoBehaviour>()) Call(behaviour, "OnTriggerEnter", other.GetComponent<Collider>());
    }

    static void Show()
    {
        Console.WriteLine($"scene {SceneManager.active.name}, prefs {string.Join(" ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value))}, cursor {Cursor.lockState} visible {Cursor.visible}, timeScale {Time.timeScale}");
        foreach (GameObject o in SceneManager.objects)
        {
            List<string> seen = new List<string> { o.name, Shown(o) ? "shown" : "hidden" };
            foreach (Component c in o.components)
            {
                // Each component adds at most one item, and a plain Transform at the origin adds
                // none.
                switch (c)
                {
                    case RectTransform r: seen.Add("at " + r.anchoredPosition); break;
                    case Transform t when t.position.magnitude > 0: seen.Add("at " + t.position); break;
                    case Text t: seen.Add($"text \"{t.text}\""); break;
                    case Image i: seen.Add("fill " + i.fillAmount); break;
                    case Slider s: seen.Add("value " + s.value); break;
                    case Button b: seen.Add(b.interactable ? "interactable" : "locked"); break;
                    case Canvas v: seen.Add(v.enabled ? "drawn" : "not drawn"); break;
                    // Only the bools that are currently true are listed.
                    case Animator a: seen.Add("animations " + string.Join(" ", a.bools.Where(p => p.Value).Select(p => p.Key))); break;
                    case MovePlayer m: seen.Add("Health " + m.Health); break;
                    case Joystick j: seen.Add($"Horizontal {j.Horizontal} Vertical {j.Vertical}"); break;
                }
            }
            Console.WriteLine(string.Join(", ", seen));
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject o = new GameObject(name);
        o.SetActive(active);
        // The parent is stored only in the host's map; Shown is what makes the link matter.
        if (parent != null) parents[o] = parent;
        return o;
    }

    static AudioSource Audio(GameObject o)
    {
        return o.AddComponent<AudioSource>();
    }

    static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// The loading overlay, hidden, with its fill and its percent text, and a LoadScene on it.
    /// </summary>
    static LoadScene Overlay(GameObject parent)
    {
        LoadScene loader = Make("LoadScene", parent).AddComponent<LoadScene>();
        // Built hidden, and the image and text are its children, so all three show only once a
        // loader activates the panel.
        loader.LoadScenes = Make("LoadPanel", parent, false);
        loader.LoadImage = Make("LoadImage", loader.LoadScenes).AddComponent<Image>();
        loader.TextLoad = Make("TextLoad", loader.LoadScenes).AddComponent<Text>();
        return loader;
    }

    /// <summary>
    /// Every button built this way shares the overlay's panel, image and text, and differs only in
    /// the scene it names.
    /// </summary>
    static LoadLevel Loader(GameObject o, LoadScene overlay, string scene)
    {
        LoadLevel level = o.AddComponent<LoadLevel>();
        level.LoadLevelNumber = scene;
        level.LoadPanelLoad = overlay.LoadScenes;
        level.LoadImage = overlay.LoadImage;
        level.TextLoad = overlay.TextLoad;
        return level;
    }

    static void MenuScene()
    {
        Menu menu = Make("Menu").AddComponent<Menu>();
        menu.AudioFon = Make("AudioFon");
        Audio(menu.AudioFon);
        menu.PanelLevel = Make("PanelLevel", null, false);
        menu.PanelSettingPrivacyPolicy = Make("PanelSettingPrivacyPolicy", null, false);
        // Settings is shown and PrivacyPolicy hidden, both under a parent that starts hidden.
        menu.PanelSettings = Make("PanelSettings", menu.PanelSettingPrivacyPolicy);
        menu.PanelPrivacyPolicy = Make("PanelPrivacyPolicy", menu.PanelSettingPrivacyPolicy, false);
        menu.SliderCam = Make("SliderCam", menu.PanelSettings).AddComponent<Slider>();
        menu.TextSpeedCam = Make("TextSpeedCam", menu.PanelSettings).AddComponent<Text>();
        menu.ButAudioTrue = Make("ButAudioTrue");
        menu.ButAudioFalse = Make("ButAudioFalse", null, false);
        menu.PanelOnePlay = Make("PanelOnePlay", null, false);
        LoadScene overlay = Overlay(null);
        LevelController levels = menu.gameObject.AddComponent<LevelController>();
        for (int i = 1; i <= 12; i++)
        {
            GameObject button = Make("Level" + i, menu.PanelLevel);
            // Only level 1 is open in the scene; LevelController opens the others.
            button.AddComponent<Button>().interactable = i == 1;
            Loader(button, overlay, "Level" + i);
            // Only a public field named LV1 to LV12 gets the button; if LevelController has no
            // such field, the ?. skips it.
            typeof(LevelController).GetField("LV" + i)?.SetValue(levels, button.GetComponent<Button>());
        }
    }

    static void LevelScene()
    {
        GameObject hud = Make("HUD");
        hud.AddComponent<Canvas>();
        LoadScene overlay = Overlay(hud);
        // The same LoadLevel type, pointed back at Menu and flagged with ESCFinishGame.
        Loader(Make("ESC", hud), overlay, "Menu").ESCFinishGame = true;

        GameObject camera = Make("Camera");
        CameraControllerPlayer look = camera.AddComponent<CameraControllerPlayer>();
        look.CameraPlayer = camera.transform;
        // The virtual camera and the POV sit on the same object, so GetCinemachineComponent finds
        // the POV there.
        look.CmVCam = camera.AddComponent<CinemachineVirtualCamera>();
        camera.AddComponent<CinemachinePOV>();
        look.mouseSensitivity = 1;
        look.minimumAngle = -80;
        look.maximumAngle = 80;

        GameObject player = Make("Player");
        player.tag = "Player";
        MovePlayer move = player.AddComponent<MovePlayer>();
        // Frame moves the player by the body's velocity, and Enter needs this collider enabled.
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>();
        move.Player = player.transform;
        move.CanvasPlayer = hud;
        move.LoadSecCanvasPlayer = 1;
        // PanelGameOver starts shown, while the exit and finish panels start hidden.
        move.PanelGameOver = Make("PanelGameOver", hud);
        move.PanelExit = Make("PanelExit", hud, false);
        move.PanelFinish = Make("PanelFinish", hud, false);
        move.CmVCam = camera.transform;
        move.AudioFon = Make("AudioFon");
        Audio(move.AudioFon);
        move.LoadScene = overlay.LoadScenes;
        move.LoadImage = overlay.LoadImage;
        move.TextLoad = overlay.TextLoad;
        move.LookInFinish = Make("LookInFinish");
        move.Audiosources = Audio(player);
        move.SaimonGovorit = Clip("SaimonGovorit");
        move.Begi = Clip("Begi");
        move.Polojitelnie = new[] { Clip("Idi"), Clip("Prygai") };
        move.Otritatelnie = new[] { Clip("Stoi"), Clip("Zamri") };

        // The enemy stands at (8, 0, 0), with patrol points around it at (8, 0, 2), (10, 0, 0) and
        // (8, 0, -2); Frame moves its agent.
        GameObject enemyObject = At(Make("Enemy"), 8, 0);
        enemyObject.tag = "Enemy";
        Enemy enemy = enemyObject.AddComponent<Enemy>();
        enemyObject.AddComponent<Animator>();
        enemyObject.AddComponent<NavMeshAgent>();
        enemyObject.AddComponent<CapsuleCollider>();
        enemy.AudSource = Audio(enemyObject);
        enemy.VoiceEnemy = new[] { Clip("Smeh") };
        enemy.Pos1 = At(Make("Pos1"), 8, 2);
        enemy.Pos2 = At(Make("Pos2"), 10, 0);
        enemy.Pos3 = At(Make("Pos3"), 8, -2);
        enemy.CapsuleRed = Make("CapsuleRed");

        GameObject finish = At(Make("Finish"), 0, 20);
        finish.tag = "Finish";
        // Needed by Enter: "enter Finish" hands this collider to the player's scripts.
        finish.AddComponent<Collider>();
    }

    static GameObject At(GameObject o, float x, float z)
    {
        // y is always 0, so every placed object stands on one plane.
        o.transform.position = new Vector3(x, 0, z);
        return o;
    }

    static void JoystickScene()
    {
        // Four sticks in a row at x = 150, 450, 750 and 1050, all at y = 150.
        Stick<FixedJoystick>("FixedJoystick", 150);
        Stick<FloatingJoystick>("FloatingJoystick", 450);
        Stick<DynamicJoystick>("DynamicJoystick", 750);
        GameObject ball = Make("Ball");
        JoystickPlayerExample example = ball.AddComponent<JoystickPlayerExample>();
        example.speed = 10;
        example.variableJoystick = Stick<VariableJoystick>("VariableJoystick", 1050);
        example.rb = ball.AddComponent<Rigidbody>();
    }

    /// <summary>
    /// A joystick whose rect stands at (x, 150) on the screen, with a background 200 across at its
    /// centre and the handle on it.
    /// </summary>
    static T Stick<T>(string name, float x) where T : Joystick, new()
    {
        GameObject o = Make(name);
        // This RectTransform takes the place of the default Transform, and Joystick.Start reads it
        // as baseRect.
        o.AddComponent<RectTransform>().anchoredPosition = new Vector2(x, 150);
        T joystick = o.AddComponent<T>();
        GameObject background = Make(name + "Background", o);
        joystick.background = background.AddComponent<RectTransform>();
        // The radius is 100, so a touch at (x + 100, 150) gives (1, 0): that is ((x + 100, 150) −
        // (x, 150) − (0, 0)) / (100, 100).
        joystick.background.sizeDelta = new Vector2(200, 200);
        joystick.handle = Make(name + "Handle", background).AddComponent<RectTransform>();
        return joystick;
    }
}
