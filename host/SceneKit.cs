// Small helpers for building scenes in the host, as the editor's scene files would hold them.
// Call them inside Engine.Build (the scene builder already runs inside one).
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public static class SceneKit
{
    // What every scene holds: the main camera, an EventSystem, the "SceneSwitcher" fade Image on its
    // own canvas and the "FocusFix" object. Returns the camera.
    public static Camera Basics()
    {
        var camObj = new GameObject("Main Camera");
        camObj.tag = "MainCamera";
        camObj.transform.position = new Vector3(0f, 0f, -10f);
        var cam = camObj.AddComponent<Camera>();

        var events = new GameObject("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<InputModuleActionAdapter>();
        events.AddComponent<SeSelectPlayer>();

        new GameObject("FocusFix").AddComponent<FocusFix>();

        var canvas = Canvas("SceneSwitcherCanvas");
        var fade = Image("SceneSwitcher", canvas.transform);
        fade.color = Color.black;
        fade.gameObject.AddComponent<SceneSwitcher>();
        return cam;
    }

    // A root canvas (its CanvasScaler) of 1920x1080.
    public static GameObject Canvas(string name)
    {
        var go = Node(name, null);
        go.AddComponent<CanvasScaler>();
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(1920f, 1080f);
        return go;
    }

    // A UI object with a RectTransform under parent (null: a root object).
    public static GameObject Node(string name, Transform parent)
    {
        var go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.SetParent(parent, false);
        }
        return go;
    }

    // A UI object that is created inactive.
    public static GameObject Hidden(string name, Transform parent)
    {
        var go = Node(name, parent);
        go.SetActive(false);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        var t = Node(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    // A Text that picks its Japanese or English string in Awake (TextSwitcher), as the scenes' labels do.
    public static Text Label(string name, Transform parent, string eng, string jpn)
    {
        var t = Text(name, parent, eng);
        var sw = t.gameObject.AddComponent<TextSwitcher>();
        sw.textEng = eng;
        sw.textJpn = jpn;
        return t;
    }

    public static Image Image(string name, Transform parent)
    {
        return Node(name, parent).AddComponent<Image>();
    }

    // A button (Image + Button) whose onClick calls target.method(argument) as a persistent call.
    // target null: no call wired.
    public static Button Button(string name, Transform parent, Object target = null, string method = null, object argument = null)
    {
        var image = Image(name, parent);
        var button = image.gameObject.AddComponent<Button>();
        if (target != null)
        {
            Wire(button, target, method, argument);
        }
        return button;
    }

    // A button with a label child "Text".
    public static Button LabelButton(string name, Transform parent, string label, Object target = null, string method = null, object argument = null)
    {
        var button = Button(name, parent, target, method, argument);
        Text("Text", button.transform, label);
        return button;
    }

    public static void Wire(Button button, Object target, string method, object argument = null)
    {
        if (argument == null)
        {
            button.onClick.AddPersistentListener(target, method);
        }
        else
        {
            button.onClick.AddPersistentListener(target, method, argument);
        }
    }

    // Sets an inspector field (public or [SerializeField] private) by name.
    public static void Set(Object component, string field, object value)
    {
        var info = component.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        info.SetValue(component, value);
    }

    public static void Size(GameObject go, float width, float height)
    {
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
    }

    // Explicit navigation, as the scenes' layout gives it: each item's down/up (Column) or
    // right/left (Row) is the next/previous one; other links are kept.
    public static void Column(params Selectable[] items)
    {
        for (int i = 0; i + 1 < items.Length; i++)
        {
            Link(items[i], "down", items[i + 1]);
            Link(items[i + 1], "up", items[i]);
        }
    }

    public static void Row(params Selectable[] items)
    {
        for (int i = 0; i + 1 < items.Length; i++)
        {
            Link(items[i], "right", items[i + 1]);
            Link(items[i + 1], "left", items[i]);
        }
    }

    // Sets one explicit navigation link of from: "up", "down", "left" or "right".
    public static void Link(Selectable from, string direction, Selectable to)
    {
        var n = from.navigation;
        n.mode = Navigation.Mode.Explicit;
        switch (direction)
        {
            case "up": n.selectOnUp = to; break;
            case "down": n.selectOnDown = to; break;
            case "left": n.selectOnLeft = to; break;
            case "right": n.selectOnRight = to; break;
        }
        from.navigation = n;
    }

    public static Slider Slider(string name, Transform parent, float value = 1f)
    {
        var slider = Node(name, parent).AddComponent<Slider>();
        slider.value = value;
        return slider;
    }

    // A horizontal list: ScrollRect with Viewport/Content and a horizontal Scrollbar.
    public static ScrollRect ScrollView(string name, Transform parent)
    {
        var go = Node(name, parent);
        Size(go, 1600f, 450f);
        var scroll = go.AddComponent<ScrollRect>();
        var viewport = Node("Viewport", go.transform);
        Size(viewport, 1600f, 450f);
        var content = Node("Content", viewport.transform);
        Size(content, 1600f, 450f);
        scroll.horizontalScrollbar = Node("Scrollbar Horizontal", go.transform).AddComponent<Scrollbar>();
        return scroll;
    }

    // The digit textures num0..num9.
    public static Texture2D[] Digits()
    {
        var digits = new Texture2D[10];
        for (int i = 0; i < 10; i++)
        {
            digits[i] = Blank.Texture("num" + i);
        }
        return digits;
    }
}
