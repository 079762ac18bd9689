/*
 * Runs the game's scripts from typed commands: Engine builds each scene by reflection when it
 * loads it, and Run turns a command into Input changes, taps or field values and then steps
 * Engine's frames. Build gives each script type its own object and rings the Level scene with
 * tagged animals. It also makes a Button for each public parameterless void method and wires it to
 * that method, then fills public fields through Value. The named map holds the state of one build,
 * so Named and Value hand out a single object per name; that is how a Button field and its handler
 * share one Button.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds the game's four scenes as their scene files would hold them, runs the
/// frames and turns typed commands into taps and key presses.
/// </summary>
public static class Host
{
    /// <summary>
    /// Engine.Frame scales this by Time.timeScale, so at a scale of 0 Time.time stands still and a
    /// coroutine's WaitForSeconds never ends, however many frames run.
    /// </summary>
    const float FrameTime = 1f / 30;

    // The arrays at the lengths the scripts index.
    static readonly Dictionary<string, int> ArrayLengths = new Dictionary<string, int>
    {
        { "bikes", 3 }, { "Snakematerial", 3 }, { "AnimalInfo", 23 }, { "LevelToOpen", 15 },
        { "LeveltextStatment", 15 }, { "Player_Position", 15 }, { "skybox", 11 }
    };

    // Button fields that hold a handler's button.
    static readonly Dictionary<string, string> ButtonOf = new Dictionary<string, string>
    {
        { "playbtn", "play" }, { "morebtn", "moregames" }, { "ratebtn", "ratewind1" }, { "exitbtn", "exit" },
        { "volumeBtn", "triggerAudio" }, { "buy", "bikeselect" }, { "play", "playlevel" }
    };

    // The components the scripts look up on these objects.
    static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]>
    {
        { "Player_On", new[] { typeof(StatusC), typeof(CharacterMotorC), typeof(AttackTriggerC), typeof(PlayerAnimationC), typeof(PlayerInputControllerC), typeof(Animation), typeof(Collider) } },
        { "healthScriptP", new[] { typeof(HealthBarC) } },
        { "PanelPause", new[] { typeof(Animator), typeof(Animation) } },
        { "PanelSuccess", new[] { typeof(Animator) } },
        { "PanelFail", new[] { typeof(Animator) } },
        { "QuestCanvas", new[] { typeof(Animator) } },
        { "Di", new[] { typeof(Light) } },
        { "Snake", new[] { typeof(SkinnedMeshRenderer) } }
    };

    // The tags that Arrow looks for: one animal each in a level.
    static readonly string[] Animals = { "Enemy", "Hu", "Ho", "Go", "Gr", "He", "Da", "Wo", "Pi", "She", "Co", "Civ", "Fo" };

    // Called by the rewarded ad, not by a button.
    static readonly string[] AdRewards = { "ifVideoWatched", "ifVideoNotWatched" };

    static Dictionary<string, GameObject> named;

    /// <summary>Registers the scenes in build order and loads MainMenu, with PlayerPrefs in that folder.</summary>
    public static void Start(string prefsFolder)
    {
        // Makes float.Parse, Convert.ChangeType and the printed vectors use a dot as the decimal
        // mark on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.folder = prefsFolder;
        Engine.quit = false;
        Engine.scenes.Clear();
        Engine.scenes.Add(("MainMenu", () => Build(new string[0], typeof(mainmenu), typeof(sharetext), typeof(allAds))));
        Engine.scenes.Add(("InAppurchase", () => Build(new string[0], typeof(inappurchase))));
        Engine.scenes.Add(("Madlevel", () => Build(new string[0])));
        Engine.scenes.Add(("Level", () => Build(Animals, typeof(GameControll), typeof(Arrow), typeof(ChangeTexure), typeof(allAds))));
        // LoadLevel only marks MainMenu as pending: Step's first frame runs on an empty scene and
        // builds MainMenu at its end, and the second frame runs its Start and Update.
        Application.LoadLevel("MainMenu");
        Step();
    }

    /// <summary>Runs one command, then lets a frame pass (two when a scene loads, so that it shows).</summary>
    public static void Run(string line)
    {
        // rest loses its surrounding quotes, and pair splits it for two-word commands: axis
        // Horizontal 1 gives rest "Horizontal 1" and pair ["Horizontal", "1"].
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim().Trim('"') : "";
        string[] pair = rest.Split(' ');
        switch (words[0])
        {
            case "click":
                var button = Engine.objects.Where(o => o.name == rest).Select(o => o.GetComponent<Button>()).FirstOrDefault(b => b != null);
                if (button == null)
                    Console.WriteLine("no button " + rest);
                else
                    button.Press();
                break;
            case "key":
                var key = (KeyCode)Enum.Parse(typeof(KeyCode), rest);
                // The key is held for one Step, so GetKeyDown is true in its first frame, then
                // released for one, so GetKeyUp is true; if the first Step loads a scene, its
                // second frame no longer sees a key down.
                Input.held.Add(key);
                Step();
                Input.held.Remove(key);
                Input.released.Add(key);
                Step();
                Input.released.Remove(key);
                return;
            case "button":
                Input.buttons.Add(rest);
                Step();
                Input.buttons.Remove(rest);
                return;
            case "axis":
                Input.axes[pair[0]] = float.Parse(pair[1]);
                break;
            case "touch":
                // Only active objects can be touched, and the message carries the Collider of the
                // first active object tagged Player, a tag that Build gives only to Player_On.
                var target = Engine.Active().FirstOrDefault(o => o.name == rest);
                if (target == null)
                    Console.WriteLine("no object " + rest);
                else
                    target.SendMessage("OnTriggerEnter", GameObject.FindWithTag("Player").GetComponent<Collider>());
                break;
            case "set":
                Set(pair[0], pair[1]);
                break;
            case "level":
                if (Engine.sceneName == "Madlevel")
                    MadLevel.LoadLevelByName(rest);
                else
                    Console.WriteLine("not on the level select screen");
                break;
            case "wait":
                // Runs round(seconds / FrameTime) frames without Step's extra one: wait 2 gives 60
                // frames, and wait 0.01 gives round(0.3) = 0.
                for (int i = 0; i < Math.Round(float.Parse(rest) / FrameTime) && !Engine.quit; i++)
                    Engine.Frame(FrameTime);
                return;
            case "show":
                Show();
                break;
            case "":
                return;
            default:
                Console.WriteLine("unknown command " + words[0]);
                return;
        }
        Step();
    }

    static void Step()
    {
        // Frame builds a loaded scene at its very end, after the scripts ran, so the second frame
        // runs the new scripts' Start and first Update; a load in that second frame gets no
        // further frame.
        if (Engine.Frame(FrameTime))
            Engine.Frame(FrameTime);
    }

    /// <summary>The Inspector: sets a public field of the scene's first script that has it.</summary>
    static void Set(string fieldName, string value)
    {
        // Goes through objects in creation order, inactive ones and disabled scripts included; the
        // first script whose type has the public field, inherited or its own, takes the value.
        foreach (var script in Engine.objects.SelectMany(o => o.components).OfType<MonoBehaviour>())
        {
            var field = script.GetType().GetField(fieldName, BindingFlags.Public | BindingFlags.Instance);
            if (field != null)
            {
                field.SetValue(script, Convert.ChangeType(value, field.FieldType));
                return;
            }
        }
        Console.WriteLine("no field " + fieldName);
    }

    /// <summary>
    /// Fields are filled only after every script, animal and handler Button exists, so
    /// FindObjectOfType finds the scene's scripts and a Button field mapped by ButtonOf reuses its
    /// handler's Button.
    /// </summary>
    static void Build(string[] animals, params Type[] scripts)
    {
        named = new Dictionary<string, GameObject>();
        var behaviours = scripts.Select(type => Script(Named(type.Name), type)).ToList();
        for (int k = 0; k < animals.Length; k++)
        {
            var animal = Named(animals[k]);
            animal.tag = animals[k];
            // Spaces the animals evenly on a circle of radius 30 round the origin, offset by half
            // a step: with 13 tags, k = 0 gives angle π/13 ≈ 0.242 rad and position ≈ (7.18, 0,
            // 29.13), and each next one sits ≈ 27.7° further on.
            float angle = 2 * MathF.PI * (k + 0.5f) / animals.Length;
            animal.transform.position = new Vector3(30 * MathF.Sin(angle), 0, 30 * MathF.Cos(angle));
            animal.AddComponent<Rigidbody>().isKinematic = true;
            animal.AddComponent<Collider>();
            var prey = (RigidActive)Script(animal, typeof(RigidActive));
            // Score is set before the field pass, and Value gives null for an int field, so the 50
            // stays.
            prey.Score = 50;
            behaviours.Add(prey);
        }
        // The 13 animals share one script type, so each such method of RigidActive gets a single
        // Button, on which AddListener is called once per animal.
        foreach (var script in behaviours)
            foreach (var method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (method.ReturnType == typeof(void) && method.GetParameters().Length == 0 && !AdRewards.Contains(method.Name))
                {
                    var owner = script;
                    string handler = method.Name;
                    Part(Named(handler), typeof(Image));
                    ((Button)Part(Named(handler), typeof(Button))).onClick.AddListener(() => Engine.Call(owner, handler));
                }
        foreach (var script in behaviours)
            foreach (var field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Value gives null for numbers, strings and a script type with no instance in the
                // scene; such fields keep their initial values.
                object value = Value(field.FieldType, field.Name);
                if (value != null)
                    field.SetValue(script, value);
            }
        foreach (var part in Parts.Where(p => named.ContainsKey(p.Key)))
            foreach (var type in part.Value)
                Part(named[part.Key], type);
        if (named.ContainsKey("Player_On"))
        {
            named["Player_On"].tag = "Player";
            named["PanelPause"].GetComponent<Animation>().clip = new AnimationClip { name = "PanelPause", length = 0.5f };
        }
    }

    static MonoBehaviour Script(GameObject host, Type type)
    {
        host.AddComponent<AudioSource>();
        return (MonoBehaviour)host.AddComponent(type);
    }

    static GameObject Named(string name)
    {
        if (!named.ContainsKey(name))
            named[name] = new GameObject(name);
        return named[name];
    }

    static Component Part(GameObject host, Type type)
    {
        return host.components.FirstOrDefault(type.IsInstanceOfType) ?? host.AddComponent(type);
    }

    /// <summary>What a scene file holds in a public field: an object named after it, or the scene's script of that type.</summary>
    static object Value(Type type, string name)
    {
        if (type.IsArray)
        {
            // ArrayLengths throws KeyNotFoundException for an array field it does not list;
            // element i is made as if named name[i], so skybox gives skybox[0] to skybox[10], and
            // a GameObject element sits at (10·i, 0, 0).
            var array = Array.CreateInstance(type.GetElementType(), ArrayLengths[name]);
            for (int i = 0; i < array.Length; i++)
            {
                array.SetValue(Value(type.GetElementType(), name + "[" + i + "]"), i);
                var placed = array.GetValue(i) as GameObject;
                if (placed != null)
                    placed.transform.position = new Vector3(10 * i, 0, 0);
            }
            return array;
        }
        // This comes before the Component case because a script is also a Component, and Part
        // would look on an object named after the field rather than finding the scene's own
        // script.
        if (typeof(MonoBehaviour).IsAssignableFrom(type))
            return UnityEngine.Object.FindObjectOfType(type);
        if (type == typeof(GameObject))
            return Named(name);
        if (typeof(Component).IsAssignableFrom(type))
            return Part(Named(type == typeof(Button) && ButtonOf.ContainsKey(name) ? ButtonOf[name] : name), type);
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }

    /// <summary>Prints what the player would see.</summary>
    static void Show()
    {
        Console.WriteLine("scene " + Engine.sceneName + ", arguments " + MadLevel.arguments + ", time scale " + Time.timeScale
            + ", volume " + AudioListener.volume + ", skybox " + (RenderSettings.skybox == null ? "none" : RenderSettings.skybox.name)
            + ", screen " + Screen.orientation);
        if (Engine.sceneName == "Madlevel")
            foreach (var level in MadLevel.activeConfiguration.levels.Where(l => l.type == MadLevel.Type.Level))
                Console.WriteLine(level.name + (MadLevelProfile.IsCompleted(level.name) ? ": completed" : ": not completed"));
        // Identical lines merge with a count, in order of first appearance: three equal lines
        // print once, followed by (x3).
        var lines = Engine.Active().Select(o => o.name + string.Concat(o.components.Select(Describe).Where(d => d != null).Select(d => ", " + d)));
        foreach (var group in lines.GroupBy(l => l))
            Console.WriteLine(group.Key + (group.Count() > 1 ? " (x" + group.Count() + ")" : ""));
    }

    /// <summary>
    /// The first matching check wins, so an Arrow shows what it faces even when disabled, since its
    /// check precedes the disabled-script one.
    /// </summary>
    static string Describe(Component part)
    {
        if (part is Canvas)
            return "canvas " + (((Canvas)part).enabled ? "on" : "off");
        if (part is Button)
            return "button " + (((Button)part).enabled ? "enabled" : "disabled");
        if (part is Text)
            return "text \"" + ((Text)part).text + "\"";
        if (part is Image && ((Image)part).sprite != null)
            return "sprite " + ((Image)part).sprite.name;
        if (part is Animator && ((Animator)part).state != null)
            return "animator " + ((Animator)part).state;
        if (part is StatusC)
            return "mana " + ((StatusC)part).mana;
        if (part is CharacterMotorC)
            return "top speed " + ((CharacterMotorC)part).movement.maxForwardSpeed;
        if (part is Rigidbody)
            return "kinematic " + ((Rigidbody)part).isKinematic + ", velocity " + ((Rigidbody)part).velocity;
        if (part is SkinnedMeshRenderer)
            return "skin " + ((SkinnedMeshRenderer)part).material.name;
        if (part is Light)
            return "light " + ((Light)part).intensity;
        if (part is Transform && part.gameObject.tag == "Player")
            return "at " + part.transform.position;
        if (part is Arrow)
            return "faces " + Faced(part.transform);
        if (part is MonoBehaviour && !((MonoBehaviour)part).enabled)
            return part.GetType().Name + " off";
        return null;
    }

    /// <summary>The animal that lies in the arrow's direction, if any.</summary>
    static string Faced(Transform arrow)
    {
        var forward = arrow.forward;
        var faced = Engine.Active().Where(o => Animals.Contains(o.name)).FirstOrDefault(o =>
        {
            var way = o.transform.position - arrow.position;
            // This is the cosine of the angle between forward and the way to the animal: above
            // 0.9999 means within about 0.81°, well under the ≈27.7° between ring neighbours seen
            // from the centre.
            return (way.x * forward.x + way.y * forward.y + way.z * forward.z) / Math.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z) > 0.9999;
        });
        return faced == null ? "nothing" : faced.name;
    }
}
