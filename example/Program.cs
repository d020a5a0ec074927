// The start: does the engine's part for the scripts of src/. It registers the scenes and prefabs
// that the scripts load by name, holding just what they look up or are handed, loads "MenuGame",
// then plays frames of 1/60 s on typed commands (see the README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    static readonly string[] CarNames = { "metalcar", "watercar", "earthcar" };

    static void Main(string[] args)
    {
        Start(args.Length > 1 && args[0] == "--seed" ? int.Parse(args[1]) : Environment.TickCount);
        string line;
        while ((line = Console.ReadLine()) != null && Run(line))
        {
        }
    }

    /// <summary>An empty engine and server, the scenes and prefabs registered, Random seeded, "MenuGame" loaded.</summary>
    internal static void Start(int seed)
    {
        Engine.Reset();
        PhotonNetwork.Reset();
        InputToEvent.goPointedAt = null;
        UnityEngine.Random.InitState(seed);
        Prefabs();
        Engine.scenes["MenuGame"] = () => { GameObject menu = Obj("MenuGameScript"); Add<MenuGameScript>(menu); Add<QuitOnEscapeOrBack>(menu); };
        Engine.scenes["MenuCarSelectionSolo"] = () => { Add<SoloSettings>(Obj("BehaviorSolo")); CarChoice(); };
        Engine.scenes["MenuMapSelectionSolo"] = () => MapChoice(Obj("Canvas"));
        Engine.scenes["MenuCarSelection"] = OnlineCarMenu;
        Engine.scenes["WaitingRoom"] = WaitingRoom;
        Engine.scenes["MenuMapSelection"] = MapVote;
        Engine.scenes["Map01"] = Map;
        Engine.scenes["Map02"] = Map;
        Engine.Load("MenuGame");
    }

    /// <summary>Runs one typed command; false once the game quits.</summary>
    internal static bool Run(string line)
    {
        string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0)
            return !Engine.quit;
        GameObject target = word.Length > 1 ? GameObject.Find(word[1]) : null;
        switch (word[0])
        {
            case "click":
                if (target == null)
                    Console.WriteLine("no active object " + word[1]);
                else
                    foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.GetType().GetMethod(word[2]) != null).ToList())
                        Engine.Call(b, word[2]);
                break;
            case "hold":
                Input.Press(Key(word[1]));
                break;
            case "release":
                Input.Release(Key(word[1]));
                break;
            case "tap":
                Input.Press(Key(word[1]));
                Frame();
                Input.Release(Key(word[1]));
                Frame();
                break;
            case "wait":
                for (int i = (int)Math.Round(double.Parse(word[1], System.Globalization.CultureInfo.InvariantCulture) * 60); i > 0 && !Engine.quit; i--)
                    Frame();
                break;
            case "trigger":
                target.SendMessage("OnTriggerEnter", GameObject.Find(word[2]).GetComponent<Collider>());
                break;
            case "point":
                InputToEvent.goPointedAt = target;
                break;
            case "gui":
                GUI.pressed = line.Substring(line.IndexOf(' ') + 1);
                Frame();
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command " + word[0]);
                break;
        }
        return !Engine.quit;
    }

    internal static void Frame() { Engine.Step(1 / 60f); }

    static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name); }

    internal static string Show()
    {
        string shown = "scene: " + Engine.scene + "\n";
        foreach (Text t in Engine.All<Text>())
            shown += Path(t.transform) + " = " + t.text.Replace("\n", " ") + "\n";
        foreach (string drawn in GUI.drawn)
            shown += "gui: " + drawn + "\n";
        foreach (GameObject car in GameObject.FindGameObjectsWithTag("Car"))
            shown += "car " + car.name + " at " + car.transform.position + "\n";
        return shown;
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        if (parent != null)
            g.transform.SetParent(parent.transform);
        return g;
    }

    static GameObject Obj(string name, GameObject parent, float x, float z)
    {
        GameObject g = Obj(name, parent);
        g.transform.localPosition = new Vector3(x, 0, z);
        return g;
    }

    static T Add<T>(GameObject g, Action<T> set = null) where T : Component, new()
    {
        T c = g.AddComponent<T>();
        if (set != null)
            set(c);
        return c;
    }

    static Text Label(string name, GameObject parent, string text = "") { return Add<Text>(Obj(name, parent), t => t.text = text); }

    static GameObject Hidden(GameObject g)
    {
        g.SetActive(false);
        return g;
    }

    static void Prefabs()
    {
        GameObject gome = Engine.Asset("gome", () => { GameObject g = Obj("gome"); Add<Derapage>(g); return g; });
        GameObject explosion = Engine.Asset("explosion", () => { GameObject g = Obj("explosion"); Add<Explosion>(g); return g; });
        GameObject mine = Engine.Asset("mine", () => Weapon("mine", "MalusExplosion", explosion));
        GameObject missile = Engine.Asset("missile", () => { GameObject g = Weapon("missile", "MalusWater", explosion); Add<Missile>(g); Add<Rigidbody>(g); return g; });
        for (int i = 0; i < CarNames.Length; i++)
        {
            string car = CarNames[i];
            var type = (ObjectManager.Types)(i + 1);
            Engine.Asset("SkinCars/pic" + car, () => new Sprite { name = "pic" + car });
            Engine.Asset(car, () => Car(car, type, gome, mine, missile));
        }
    }

    static GameObject Weapon(string name, string tag, GameObject explosion)
    {
        GameObject g = Obj(name, null, tag);
        Add<Weapon>(g, w => w.explosion = explosion.transform);
        Add<Collider>(g);
        return g;
    }

    static GameObject Car(string name, ObjectManager.Types type, GameObject gome, GameObject mine, GameObject missile)
    {
        GameObject car = Obj(name, null, "Car");
        Rigidbody body = Add<Rigidbody>(car, r => r.mass = 1000);
        Add<PhotonView>(car);
        Add<NavMeshAgent>(car, a => { a.enabled = false; a.speed = 12; });
        Add<Collider>(Obj("corp", Obj("Body", car)));
        GameObject lights = Obj("Lights", car);
        Add<Light>(Obj("BrakeLightR", lights));
        Add<Light>(Obj("BrakeLightL", lights));
        Add<Shield>(Hidden(Obj("Shield", lights)));
        GameObject camera = Hidden(Obj("Camera", car));
        Add<Cam>(camera);
        camera.transform.localPosition = new Vector3(0, 3.5f, -10);
        GameObject wheels = Obj("Wheels", car), meshes = Obj("Meshes", car);
        WheelCollider[] colliders = new WheelCollider[4];
        for (int i = 0; i < 4; i++)
        {
            colliders[i] = Add<WheelCollider>(Obj("Wheel" + i, wheels, i % 2 == 0 ? -1 : 1, i < 2 ? 1.5f : -1.5f), w => w.radius = 0.4f);
            Add<roue>(colliders[i].gameObject, r => r.gome = gome);
        }
        for (int i = 0; i < 4; i++)
        {
            int nb = i < 2 ? 0 : 1;
            GameObject wheel = Obj(nb == 0 ? "roueAv" : "roueArr", meshes, i % 2 == 0 ? -1 : 1, i < 2 ? 1.5f : -1.5f);
            Add<PhotonView>(wheel);
            Add<Anim_roue>(wheel, a => { a.cars_w = colliders; a.nb = nb; });
        }
        Add<Cars>(car, c => { c.cars_w = colliders; c.R_voiture = body; c.v_max = 60; c.NbrLaps = 3; });
        Add<Frein>(car, f => { f.gome = gome; f.cars_w = colliders; f.roue = new[] { colliders[2].gameObject, colliders[3].gameObject }; });
        Add<ObjectManager>(car, o => { o.type = type; o.mine = mine.transform; o.missile = missile.transform; o.aShield = Add<AudioSource>(car); o.aItem = Add<AudioSource>(car); });
        return car;
    }

    static void CarChoice()
    {
        GameObject canvas = Obj("Canvas");
        Add<ChoiceCars>(Obj("ChoiceCars"), c =>
        {
            c.CarShow = Add<Image>(Obj("CarShow", canvas), i => i.sprite = Resources.Load<Sprite>("SkinCars/picmetalcar"));
            c.CarText = Label("CarText", canvas, "metalcar");
            c.SpriteElem = CarNames.Select(n => Resources.Load<Sprite>("SkinCars/pic" + n)).ToArray();
            c.TextElem = CarNames;
            c.NumberElem = 2;
        });
    }

    static ChoiceMap MapChoice(GameObject canvas)
    {
        return Add<ChoiceMap>(Obj("ChoiceMap"), c =>
        {
            c.MapShow = Add<Image>(Obj("MapShow", canvas));
            c.MapText = Label("MapText", canvas, "Map01");
            c.SpriteElemMap = new[] { new Sprite { name = "Map01" }, new Sprite { name = "Map02" } };
            c.TextElemMap = new[] { "Map01", "Map02" };
            c.NumberElem = 1;
        });
    }

    static void OnlineCarMenu()
    {
        Add<NetworkSettings>(Obj("NetworkSettings"));
        CarChoice();
        Add<ShowStatusWhenConnecting>(Obj("ShowStatusWhenConnecting"), s => s.Skin = new GUISkin { customStyles = new[] { new GUIStyle() } });
        Add<SupportLogger>(Obj("SupportLogger"));
    }

    static void WaitingRoom()
    {
        GameObject canvas = Obj("Canvas"), states = Obj("PanelStates", canvas);
        for (int i = 0; i < 8; i++)
        {
            GameObject slot = Obj("Slot" + i, states), card = Obj("Card", slot);
            Add<Image>(card);
            Add<Image>(Obj("Skin", card));
            Label("Name", card);
            Label("State", card, "Not\nReady");
            Hidden(card);
            Obj("Empty", slot);
        }
        Button ready = Add<Button>(Obj("Ready", canvas)), unready = Add<Button>(Hidden(Obj("Unready", canvas)));
        Text time = Label("TextTime", canvas);
        Label("NbrLaps", canvas);
        Add<ServerTime>(Obj("ServerTime"));
        GameObject room = Obj("NetWorkWaitingRoom");
        Add<PhotonView>(room);
        Add<NetWorkWaitingRoom>(room, w => { w.PanelStates = states; w.TextTime = time; w.ButtonReady = ready; w.ButtonUnredy = unready; w.WaitStartTime = 10; });
    }

    static void MapVote()
    {
        GameObject first = Obj("ScreenFirst"), second = Hidden(Obj("ScreenSecond"));
        ChoiceMap choice = MapChoice(first);
        Text start = Label("TextTimeStart", second);
        GameObject panels = Obj("Panels", second);
        for (int i = 0; i < 8; i++)
        {
            GameObject panel = Obj("Panel" + i, panels);
            Hidden(Obj("Highlight", panel));
            Add<Image>(Obj("Map", panel));
            Label("Name", panel);
            if (i > 0)
                Hidden(panel);
        }
        GameObject vote = Obj("NetworkSelectMap");
        Add<PhotonView>(vote);
        Add<NetworkSelectMap>(vote, n => { n.SelectMap = "Map01"; n.WaitStartTime = 10; n.TextTime = Label("TextTime", first); n.TextTimeStart = start; n.ScreenFirst = first; n.ScreenSecond = second; n.Mapping = choice; });
    }

    static void Map()
    {
        Add<MapScript>(Obj("MapScript"));
        GameObject slots = Obj("StarterPosition"), path = Obj("IaPath"), respawns = Obj("PlayerPosition");
        for (int i = 0; i < 8; i++)
            Obj("Slot" + i, slots, i % 2 * 6 - 3, -6 * (i / 2));
        float[,] points = { { 0, 60 }, { 40, 120 }, { 80, 60 }, { 80, -40 }, { 40, -60 } };
        for (int i = 0; i < 5; i++)
            Obj("Point" + (i + 1), path, points[i, 0], points[i, 1]);
        string[] checkpoints = { "StartLine", "CheckPoint2", "CheckPoint3" };
        float[,] places = { { 0, 5, 0 }, { 40, 120, 90 }, { 80, -40, 180 } };
        for (int i = 0; i < 3; i++)
        {
            Obj("Respawn" + (i + 1), respawns, places[i, 0], places[i, 1]).transform.rotation = Quaternion.Euler(0, places[i, 2], 0);
            int number = i + 1;
            Add<ScriptCheckPoint>(Obj(checkpoints[i], null, places[i, 0], places[i, 1]), s => { s.StartLigne = number == 1; s.NumberCheckPoint = 3; s.PointNumber = number; });
        }
        GameObject canvas = Obj("Canvas"), rows = Obj("Rows", Obj("Finish", canvas));
        for (int i = 1; i <= 8; i++)
            Label("Row" + i, rows, i.ToString());
        Label("TextPosition", canvas);
        Add<GUIBarScript>(Obj("HealthBar", canvas));
        Add<GUIBarScript>(Obj("MunitionsBar", canvas));
        Obj("Needle", canvas);
        foreach (string hud in new[] { "Lives", "Munitions", "MinePrice", "MissilePrice", "InvincibilityPrice", "NbrLaps" })
            Label(hud, canvas);
        GameObject settings = Obj("SettingsMenu");
        Add<SettingsMenu>(settings, s => s.MenuPause = Hidden(Obj("MenuPause", settings)));
        GameObject item = Obj("Item", null, "Item");
        item.transform.localPosition = new Vector3(0, 0, 30);
        Add<Item>(item);
        Add<Rotator>(item);
        Add<Collider>(item);
        Add<Collider>(Obj("Obstacle", null, "Obstacle"));
        Add<Fall>(Obj("Fall"));
        GameObject pointed = Obj("PointedAtGameObjectInfo");
        Add<InputToEvent>(pointed);
        Add<PointedAtGameObjectInfo>(pointed);
    }
}
