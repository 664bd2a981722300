// The scenes, built in code with only the objects and fields that their code uses (a scene file's
// stand-in). Each scene is a method of this class, in its own file; missing art is a blank
// placeholder sprite, music and sounds are silent clips.
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;

public static partial class Scenes
{
    // Assets shared by the scenes, as a project's asset files are.
    public static readonly AudioMixer soundMixer = new AudioMixer { name = "Sound" };
    /// <summary>
    /// These fields are static readonly, so they are made once, on the class's first use, and every
    /// scene built afterwards shares them.
    /// </summary>
    public static readonly AudioMixer bgmMixer = new AudioMixer { name = "BGM" };
    public static readonly AudioClip menuMusic = Clip("MenuMusic", 60);
    public static readonly AudioClip gameMusic = Clip("GameMusic", 60);
    /// <summary>
    /// The one sprite behind every Sprite and Button; each renderer's size decides how big it is
    /// drawn.
    /// </summary>
    static readonly Sprite blank = new Sprite("blank");

    /// <summary>
    /// Matches the exact, case-sensitive name; an unknown name logs an error and builds nothing.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "Splash": BuildSplash(); break;
            case "Main": BuildMain(); break;
            case "Level": BuildLevel(); break;
            case "InfiniteLevel": BuildInfiniteLevel(); break;
            case "Game": BuildGame(); break;
            case "Game_V2": BuildGame_V2(); break;
            case "WebSocketTest": BuildWebSocketTest(); break;
            case "Tools": BuildTools(); break;
            default: Debug.LogError("no scene named " + name); break;
        }
    }

    static void BuildSplash()
    {
        Camera();
        Obj("ADManager").AddComponent<ADManager>();
        Bgm(menuMusic);
        var splash = Obj("Splash");
        splash.AddComponent<Splash>();
        // The animator starts enabled, so the Splash state plays at once; the event names LoadMain
        // on that state at 1f.
        Anim(splash, true, "Splash").AddEvent("Splash", 1f, "LoadMain");
    }

    #region Building blocks
    public static AudioClip Clip(string name, float seconds)
    {
        // The sample count is seconds × 44100, truncated, for a mono, unstreamed clip with no data
        // written: 0.2 s gives 8820 samples and 60 s gives 2,646,000.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // worldPositionStays is false, so x and y are read relative to the parent; a null or
        // destroyed parent leaves the object at the scene root.
        if (parent) go.transform.SetParent(parent, false);
        // z is always 0.
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    public static T Prefab<T>(T obj) where T : Object
    {
        return Engine.MakePrefab(obj);
    }

    public static Camera Camera()
    {
        return Obj("Main Camera").AddComponent<Camera>();
    }

    public static SpriteRenderer Sprite(string name, Transform parent, float x, float y, float width, float height)
    {
        var sprite = Obj(name, parent, x, y).AddComponent<SpriteRenderer>();
        sprite.sprite = blank;
        // The renderer is drawn at width × height.
        sprite.size = new Vector2(width, height);
        return sprite;
    }

    public static TextMesh Text(string name, Transform parent, float x, float y, string text = "")
    {
        var mesh = Obj(name, parent, x, y).AddComponent<TextMesh>();
        mesh.text = text;
        return mesh;
    }

    public static TMPro.TextMeshPro Tmp(string name, Transform parent, float x, float y, string text = "")
    {
        var mesh = Obj(name, parent, x, y).AddComponent<TMPro.TextMeshPro>();
        mesh.text = text;
        return mesh;
    }

    /// <summary>A ColliderButton with a BoxCollider2D, a blank sprite and its label; onClick is wired as the scene would.</summary>
    public static ColliderButton Button(string name, Transform parent, float x, float y, float width, float height, UnityAction onClick, string label = null)
    {
        var go = Obj(name, parent, x, y);
        var sprite = go.AddComponent<SpriteRenderer>();
        sprite.sprite = blank;
        sprite.size = new Vector2(width, height);
        var collider = go.AddComponent<BoxCollider2D>();
        // The collider gets the sprite's size, so the area that takes a press matches what is
        // drawn.
        collider.size = new Vector2(width, height);
        var button = go.AddComponent<ColliderButton>();
        // ColliderButton hit-tests only through buttonCollider; left unset, the button is never
        // under the pointer and never clicks.
        button.buttonCollider = collider;
        if (onClick != null) button.onClick.AddListener(onClick);
        // The label is a child TextMesh named name + "Label", centred on the button.
        if (label != null) Text(name + "Label", go.transform, 0, 0, label);
        return button;
    }

    public static AudioSource Sound(string name, Transform parent, float seconds = 0.5f)
    {
        var source = Obj(name, parent).AddComponent<AudioSource>();
        // The clip takes the source's name; the default 0.5 s gives 22050 samples.
        source.clip = Clip(name, seconds);
        return source;
    }

    public static RandomSound ClickSound(Transform parent)
    {
        var sound = Obj("ClickSound", parent).AddComponent<RandomSound>();
        sound.audioSource = sound.gameObject.AddComponent<AudioSource>();
        // RandomSound gets two silent 0.2-second clips.
        sound.clips = new[] { Clip("Click1", 0.2f), Clip("Click2", 0.2f) };
        return sound;
    }

    public static AudioFader Fader(Transform parent, AudioMixer mixer)
    {
        var fader = Obj("AudioFader", parent).AddComponent<AudioFader>();
        fader.audioMixer = mixer;
        return fader;
    }

    /// <summary>A BGMManager; it wakes with its fields set, also when made while the game runs.</summary>
    public static BGMManager Bgm(AudioClip clip)
    {
        var go = Obj("BGMManager");
        // Unity runs Awake and OnEnable on an inactive object only when it is activated, so the
        // BGMManager first wakes at SetActive(true), after its source, clip and volume are set.
        go.SetActive(false);
        var bgm = go.AddComponent<BGMManager>();
        bgm.audioSource = go.AddComponent<AudioSource>();
        bgm.audioClip = clip;
        bgm.volume = 1f;
        go.SetActive(true);
        return bgm;
    }

    /// <summary>An Animator; `state`, when given, plays whenever it is enabled.</summary>
    public static Animator Anim(GameObject go, bool enabled, string state = null)
    {
        var animator = go.AddComponent<Animator>();
        animator.enabled = enabled;
        animator.defaultState = state;
        return animator;
    }
    #endregion
}
