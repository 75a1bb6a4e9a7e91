// The Unity host's part: builds the scene that the scripts expect (the scene itself is not written), sends Start,
// turns typed lines into taps and messages, runs a frame after each, and shows the screen.
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scene when constructed, then drives it: Step carries out one typed line, Frame sends
/// Update, and Pages and Screen read the state back as text. Objects are found by name through
/// GameObject.Find, so their names must stay as the tests and the Android stub look them up.
/// </summary>
public class Game
{
    // What each page shows, nested under it; the rest lies on the canvas.
    static readonly Dictionary<string, string> Parents = new()
    {
        ["HintParentObj"] = "UI_hint", ["PhotoHint"] = "UI_photoHint", ["AwardPng"] = "UI_award",
        ["ResultWin"] = "UI_win", ["ResultDefeat"] = "UI_defeat", ["LastImage"] = "UI_ending",
        ["LevelContent"] = "UI_level", ["LevelPage"] = "UI_level", ["PhotoContent"] = "UI_photo", ["PhotoPage"] = "UI_photo",
        ["PhotoParent"] = "PhotoContent", ["PhotoItem"] = "Prefabs", ["HintTxtItem"] = "Prefabs", ["PhotoHintTxtItem"] = "Prefabs",
    };

    /// <summary>
    /// Objects that hold a game script, in creation order; Start and each Update reach them in this
    /// order.
    /// </summary>
    readonly List<GameObject> scripted = new();
    public readonly UIFunctionController UI;
    public readonly MainController Main;

    public Game()
    {
        // The canvas is the root of the whole scene, so destroying it takes away every object
        // built here.
        Transform canvas = new GameObject("Canvas").transform;
        var objects = new Dictionary<string, GameObject> { ["Prefabs"] = new GameObject("Prefabs") };
        objects["Prefabs"].SetActive(false);    // prefabs are not in the scene
        UI = Script<UIFunctionController>("UIFunctionController", canvas);
        // Each public, non-generic field declared on UIFunctionController gets an object of its
        // own name. A GameObject field takes the object, a Transform-typed field takes its
        // transform, and any other type gets a new component of that type, whose Awake runs at
        // once. Generic fields such as the AllLevelBtn list are skipped and are filled below.
        foreach (FieldInfo field in typeof(UIFunctionController).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(f => !f.FieldType.IsGenericType))
        {
            GameObject obj = objects[field.Name] = new GameObject(field.Name);
            field.SetValue(UI, field.FieldType == typeof(GameObject) ? obj : typeof(Transform).IsAssignableFrom(field.FieldType) ? obj.transform : obj.AddComponent(field.FieldType));
        }
        // Parents is read only after every field object exists, so field order does not matter. A
        // name found there goes under the object its value names; every other name goes straight
        // onto the canvas. Each value must itself be a key of objects. Example: PhotoParent goes
        // under PhotoContent, which goes under UI_photo, which sits on the canvas.
        foreach (var (name, obj) in objects)
            obj.transform.parent = Parents.TryGetValue(name, out string parent) ? objects[parent].transform : canvas;
        // These item templates lie under the inactive Prefabs object, so GameObject.Find does not
        // return them.
        UI.PhotoItem.AddComponent<Image>();
        UI.PhotoItem.AddComponent<Button>();
        UI.HintTxtItem.AddComponent<Text>();
        UI.PhotoHintTxtItem.AddComponent<Text>();
        // The big photo's image is the first child of UI_bigPhoto, which is where the tests read
        // it.
        New("BigPhoto", UI.UI_bigPhoto.transform).AddComponent<Image>();
        // Starts hidden; the LevelLastLogic0 message shows it.
        UI.LastImage.SetActive(false);

        Main = Script<MainController>("MainController", canvas);
        for (int i = 0; i < 25; i++)
        {
            // A copy per pass, so each listener selects its own level; capturing i instead would
            // give every listener the final value 25.
            int levelIndex = i;
            GameObject button = New("btn_level" + i, UI.LevelContent);
            button.AddComponent<Image>();
            button.AddComponent<Button>().onClick.AddListener(() => UI.SelectLevel(levelIndex));
            // The button's first child holds the level-number sprite that the tests read.
            New("Image", button.transform).AddComponent<Image>();
            UI.AllLevelBtn.Add(button);
            // Levels 0 to 24 sit under the MainController object, all hidden until LoadLevel shows
            // one.
            Main.AllLevel.Add(New("Level" + i, Main.transform));
            Main.AllLevel[i].SetActive(false);
        }
        // Four sources, indexed 0 to 3; Screen reports sound from [0] alone.
        for (int i = 0; i < 4; i++) Main.AudioList.Add(Main.gameObject.AddComponent<AudioSource>());

        // The Android stub finds this object by this exact name to deliver SDKADBack.
        Script<SDKAdaptController>("SDKAdaptController", canvas);
        // Both video buttons share one listener; Tap marks the tapped button as selected first,
        // and the tests see its name passed on, as in LoadRewardVideo(btn_movie).
        New("btn_movie", canvas).AddComponent<Button>().onClick.AddListener(UI.ShowIsWatchMoiveAD);
        New("btn_movie_defeat", UI.UI_defeat.transform).AddComponent<Button>().onClick.AddListener(UI.ShowIsWatchMoiveAD);
        Script<SetSelfSize>("SetSelfSize", canvas);
        // Receives an Image holding the photo_null sprite before Start is sent.
        Script<SetSelfSize1>("SetSelfSize1", canvas).gameObject.AddComponent<Image>().sprite = Resources.Load("photo_null", typeof(Sprite)) as Sprite;

        // Start goes out only once the whole scene exists, so each script's Start can find every
        // object built above.
        foreach (GameObject obj in scripted) obj.SendMessage("Start");
    }

    static GameObject New(string name, Transform parent)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent;
        return obj;
    }

    /// <summary>
    /// Creates the named object under parent, records it for Start and Update, and adds T, whose
    /// Awake runs before any of its fields are filled here.
    /// </summary>
    T Script<T>(string name, Transform parent) where T : MonoBehaviour
    {
        GameObject obj = New(name, parent);
        scripted.Add(obj);
        return obj.AddComponent<T>();
    }

    /// <summary>NAME taps the button on NAME; NAME METHOD [ARG] sends METHOD(ARG) to NAME. Then one frame runs.</summary>
    public void Step(string line)
    {
        // Example: "UIFunctionController JumpUI_Panel 2" splits into target, method and argument.
        // Words after the third are ignored, and an empty line finds no target.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        GameObject target = words.Length > 0 ? GameObject.Find(words[0]) : null;
        // The first MonoBehaviour on the target answers. GetMethod(name) finds only public
        // methods, and the argument is parsed to the type of the method's first parameter.
        MethodInfo method = words.Length > 1 ? target?.GetComponent<MonoBehaviour>()?.GetType().GetMethod(words[1]) : null;
        if (target == null) Console.WriteLine("no such object: " + line);
        else if (words.Length == 1) Tap(target);
        else if (method == null) Console.WriteLine("no such method: " + line);
        else target.SendMessage(words[1], words.Length > 2 ? Parse(words[2], method.GetParameters()[0].ParameterType) : null);
        // The frame runs even when the line could not be carried out.
        Frame();
    }

    void Tap(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        // A disabled button refuses the tap, such as a level button beyond the highest level
        // reached.
        if (button == null || !button.enabled)
        {
            Console.WriteLine(target.name + " cannot be tapped");
            return;
        }
        // The selection is set before the listeners run, so they can read it from
        // EventSystem.current.currentSelectedGameObject.
        EventSystem.current.SetSelectedGameObject(target);
        button.onClick.Invoke();
    }

    /// <summary>
    /// Example: "0,5,0" with type int[] becomes {0, 5, 0}; "-1" with int becomes -1; "true" with
    /// bool becomes true.
    /// </summary>
    static object Parse(string arg, Type type) => type == typeof(int[]) ? arg.Split(',').Select(int.Parse).ToArray() : Convert.ChangeType(arg, type);

    public void Frame()
    {
        // One Step equals one frame, and it sends Update to each scripted object in creation
        // order.
        foreach (GameObject obj in scripted) obj.SendMessage("Update");
    }

    /// <summary>The open pages.</summary>
    public IEnumerable<GameObject> Pages => typeof(UIFunctionController).GetFields().Select(f => f.GetValue(UI)).OfType<GameObject>().Where(page => page.name.StartsWith("UI_") && page.activeSelf);

    /// <summary>The open pages with the sprites and texts shown on them; the level played, the open level buttons and the sound.</summary>
    public string Screen()
    {
        // Produces one line per open page, built from what Shown finds under it.
        List<string> lines = Pages.Select(page => page.name + ": " + string.Join(" ", Shown(page.transform))).ToList();
        // Example: after level 3 is loaded with HIGHLEVEL 3, this gives "playing: Level3; open
        // levels: 0,1,2,3; sound: on".
        lines.Add("playing: " + (Main.AllLevel.Find(level => level.activeSelf)?.name ?? "-") + "; open levels: " + string.Join(",", Enumerable.Range(0, UI.AllLevelBtn.Count).Where(i => UI.AllLevelBtn[i].GetComponent<Button>().enabled)) + "; sound: " + (Main.AudioList[0].enabled ? "on" : "off"));
        return string.Join("\n", lines);
    }

    static IEnumerable<string> Shown(Transform shown)
    {
        // An inactive object hides its whole subtree.
        if (!shown.gameObject.activeSelf) yield break;
        // The walk is depth first. An image adds NAME=SPRITE only when it has a sprite, and a text
        // adds its string in quotes only when the string is not null.
        if (shown.GetComponent<Image>()?.sprite is Sprite sprite) yield return shown.name + "=" + sprite.name;
        if (shown.GetComponent<Text>()?.text is string text) yield return "\"" + text + "\"";
        for (int i = 0; i < shown.childCount; i++)
            foreach (string item in Shown(shown.GetChild(i))) yield return item;
    }
}
