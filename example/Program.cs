// The start: lays out the scenes and plays the engine's part, one typed command a line.
using System;
using System.Linq;
using Parabox.InteractivePrimitives;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using static UnityEngine.Host;

// Scene builders must be registered before the first load, because LoadScene calls the builder
// that is stored under the scene's name.
Scenes.Register();
LoadScene("MainMenu");
// One frame is run before the first print, so each script has had Awake, Start and one Update
// before any state is shown.
Frame();
Print();
// The loop ends when a script sets quit through Application.Quit or when input runs out.
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    // Empty entries are dropped, so a blank line gives no words and is skipped without a print.
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (w.Length > 0 && Command(w)) Print();
    }
    catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
    {
        Console.WriteLine("bad command: " + e.Message);
    }
}

bool Command(string[] w)
{
    switch (w[0])
    {
        // Run plays round(seconds / Step) frames, so "wait 1" plays 64 of them; this case returns
        // at once so that the frame at the end of Command is not added on top.
        case "wait": Run(float.Parse(w[1])); return true;
        case "click":
            MainMenuManager menu = Find("Menu").GetComponent<MainMenuManager>();
            // Button names other than Play and Exit do nothing, though a frame still runs.
            if (w[1] == "Play") menu.PlayGame();
            if (w[1] == "Exit") menu.ExitGame();
            break;
        // An axis stays held across frames until another axis command changes it.
        case "axis": axes[w[1]] = float.Parse(w[2]); break;
        // Host clears the keys at the end of each frame, so a key counts as down only in the frame
        // that this command runs.
        case "key": keys.Add(Enum.Parse<KeyCode>(w[1])); break;
        // The words after the two names are read as the impulse, so "hit Zgoomba Crate 3 4 0"
        // gives an impulse of (3, 4, 0).
        case "hit": Collide(Named(w[1]), Named(w[2]), Vec(w, 3)); break;
        case "leave": Collide(Named(w[1]), Named(w[2]), Vector3.zero, "OnCollisionExit"); break;
        // Only the first object's scripts get OnTriggerEnter, and the argument is the second
        // object's Collider.
        case "trigger": Trigger(Named(w[1]), Named(w[2])); break;
        case "prism": // what a drag in the editor does
            GameObject prism = new GameObject("Prism");
            MeshFilter filter = prism.AddComponent<MeshFilter>();
            MeshRenderer renderer = prism.AddComponent<MeshRenderer>();
            InteractivePrism shape = prism.AddComponent<InteractivePrism>();
            // ToMesh has to run first, because OnFinishDragSizing reads the mesh from the
            // MeshFilter and multiplies its vertices by the scale set just below.
            shape.ToMesh();
            prism.transform.localScale = Vec(w, 1);
            shape.OnFinishDragSizing();
            Mesh mesh = filter.sharedMesh;
            Console.WriteLine($"prism: {mesh.triangles.Length / 3} triangles, {renderer.sharedMaterial.shader.name} material, scale {prism.transform.localScale}");
            for (int i = 0; i < mesh.vertices.Length; i++) Console.WriteLine($"  vertex {mesh.vertices[i]} uv {mesh.uv[i]}");
            break;
        case "closest":
            // The twelve numbers are read as a point and a direction for the first line, then a
            // point and a direction for the second.
            bool found = InteractivePrimitivesMath.ClosestPointsOnTwoLines(out Vector3 a, out Vector3 b, Vec(w, 1), Vec(w, 4), Vec(w, 7), Vec(w, 10));
            Console.WriteLine($"closest: {found} {a} {b}");
            break;
        case "onplane":
            Vector3 pos = Vector3.zero;
            // The ray takes its origin and direction from the first six numbers, and the plane
            // takes its normal and a point on it from the last six; if the ray misses the plane,
            // pos stays at zero.
            found = InteractivePrimitivesMath.MousePositionOnPlane(new Ray(Vec(w, 1), Vec(w, 4)), new Plane(Vec(w, 7), Vec(w, 10)), ref pos);
            Console.WriteLine($"onplane: {found} {pos}");
            break;
        default:
            Console.WriteLine("unknown command: " + w[0]);
            // An unknown word runs no frame, and Print is skipped.
            return false;
    }
    // Every command except wait and an unknown word ends with exactly one frame.
    Frame();
    return true;
}

// Throws ArgumentException rather than returning null, so the loop's handler reports a name that
// is not found.
static GameObject Named(string name) => Find(name) ?? throw new ArgumentException("no object " + name);

// Reads three floats from w[i], w[i + 1] and w[i + 2] with float.Parse, which uses the current
// culture.
static Vector3 Vec(string[] w, int i) => new(float.Parse(w[i]), float.Parse(w[i + 1]), float.Parse(w[i + 2]));

static void Print()
{
    Console.WriteLine($"[{scene}, {Time.timeSinceLevelLoad:F2} s]");
    // An object is listed when it is active and its Renderer is either missing or enabled, so
    // hidden objects whose renderer is turned off do not appear.
    foreach (GameObject g in objects.Where(g => g.activeSelf && g.GetComponent<Renderer>() is not { enabled: false }))
        Console.WriteLine($"  {g.name}: " + string.Join(", ", g.components.Select(c => c switch
        {
            TextMeshProUGUI t => t.text,
            Image i => $"fill {i.fillAmount:F4}",
            Rigidbody b => $"force {b.relativeForce}, torque {b.relativeTorque}" + string.Concat(b.explosions.Select(e => $", blown away by {e}")),
            AudioSource s => s.plays > 0 ? $"sound played {s.plays}x" : null,
            Renderer => "shown",
            _ => null
        }).Where(s => s != null)));
    if (quit) Console.WriteLine("the game quit");
}

// The scenes that the scripts name, laid out as the editor would save them.
public static class Scenes
{
    public static void Register()
    {
        Host.Scenes["MainMenu"] = MainMenu;
        Host.Scenes["SampleScene"] = SampleScene;
        // The Score scene holds only a label with ShowScore on it, and the label starts with the
        // text "Score: %".
        Host.Scenes["Score"] = () => Label("ScoreLabel", "Score: %").gameObject.AddComponent<ShowScore>();
    }

    static void MainMenu()
    {
        MainMenuManager menu = new GameObject("Menu").AddComponent<MainMenuManager>();
        menu.buttons = new[] { new GameObject("Play"), new GameObject("Exit") };
        menu.Slides = Enumerable.Range(1, 4).Select(i => new GameObject("Slide" + i)).ToArray();
        // All four slides start hidden.
        foreach (GameObject slide in menu.Slides) slide.SetActive(false);
    }

    static void SampleScene()
    {
        GameObject zgoomba = new GameObject("Zgoomba");
        zgoomba.AddComponent<Rigidbody>();
        ZgoombaBehavior robot = zgoomba.AddComponent<ZgoombaBehavior>();
        robot.sfxHit = zgoomba.AddComponent<AudioSource>();
        robot.txtScore = Label("Score");
        robot.txtDiscovered = Label("Discovered");
        robot.txtTime = Label("Time");
        robot.imgBattery = new GameObject("Battery").AddComponent<Image>();
        new GameObject("Floor");

        GameObject block = new GameObject("Block");
        block.AddComponent<BlockBehavior>();
        // Each hidden object becomes a child of Block's transform, so Block's
        // GetComponentsInChildren finds their MeshRenderers.
        robot.Hiddens = new() { new GameObject("Hidden1"), new GameObject("Hidden2") };
        foreach (GameObject hidden in robot.Hiddens)
        {
            hidden.AddComponent<MeshRenderer>();
            block.transform.children.Add(hidden.transform);
        }

        // Only this object gets the Explodable tag.
        GameObject crate = new GameObject("Crate") { tag = "Explodable" };
        crate.AddComponent<Rigidbody>();
        crate.AddComponent<AudioSource>();
        crate.AddComponent<Damagable>();
        // Gives trigger commands a Collider to pass as the argument.
        new GameObject("Triggers").AddComponent<Collider>();
    }

    static TextMeshProUGUI Label(string name, string text = "")
    {
        TextMeshProUGUI label = new GameObject(name).AddComponent<TextMeshProUGUI>();
        label.text = text;
        return label;
    }
}
