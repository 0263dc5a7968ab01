using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's part: project settings, assets and scenes, then the loop driven by typed commands.
/// </summary>
public static class Game
{
    const float Dt = 1f / 60f;
    const string Usage = "commands: tap NAME [N] | down X Y | move X Y | up | key escape | wait SECONDS | show [PREFIX]";
    static Vector2 pointer;

    public static void Setup()
    {
        Engine.Reset();
        pointer = Vector2.zero;
        // A start reads the save afresh, as a new player process would.
        Pelnelin.DalDataManager.Load();
        Engine.SetLayerName(8, "Dude");
        Engine.SetLayerName(9, "Shape");
        Engine.SetLayerName(10, "Ground");
        Engine.BuildingAssets = true;
        Assets.Build();
        Engine.BuildingAssets = false;
        Scenes.Register();
        Levels.Register();
        SceneManager.LoadScene("Preload");
        // The player opens its first scene before any time passes.
        Engine.Frame(0f);
    }

    public static void Run(TextReader input, TextWriter output)
    {
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line, output);
        }
    }

    /// <summary>One typed command; every one but show and wait is followed by a frame.</summary>
    public static void Execute(string line, TextWriter output)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            if (!Command(a, output)) return;
        }
        catch (FormatException)
        {
            output.WriteLine(Usage);
            return;
        }
        Engine.Frame(Dt);
    }

    /// <summary>Runs one command; true when a frame should follow.</summary>
    static bool Command(string[] a, TextWriter output)
    {
        switch (a[0])
        {
            case "show":
                Show(a.Length > 1 ? a[1] : "", output);
                return false;
            case "wait" when a.Length == 2:
                for (int i = (int)Math.Round(Num(a[1]) * 60); i > 0 && !Engine.QuitRequested; i--) Engine.Frame(Dt);
                return false;
            case "tap" when a.Length >= 2:
                // Buttons come in creation order; the newest match is taken unless N picks one.
                var all = UnityEngine.Object.FindObjectsOfType<Button>()
                    .Where(b => b.name == a[1] && b.isActiveAndEnabled && b.enabled).ToList();
                int n = a.Length > 2 ? int.Parse(a[2]) : all.Count - 1;
                if (n >= 0 && n < all.Count) all[n].onClick.Invoke();
                else output.WriteLine("no button " + a[1]);
                return true;
            case "down" when a.Length == 3:
            case "move" when a.Length == 3:
                pointer = Camera.main.WorldToScreenPoint(new Vector2(Num(a[1]), Num(a[2])));
                Engine.SetPointer(pointer, true);
                return true;
            case "up":
                Engine.SetPointer(pointer, false);
                return true;
            case "key" when a.Length == 2 && a[1] == "escape":
                Engine.PressKey(KeyCode.Escape);
                return true;
            default:
                output.WriteLine(Usage);
                return false;
        }
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string F(Vector2 v) { return "(" + v.x.ToString("F2", CultureInfo.InvariantCulture) + ", " + v.y.ToString("F2", CultureInfo.InvariantCulture) + ")"; }

    static string F(Color c)
    {
        return "#" + string.Concat(new[] { c.r, c.g, c.b, c.a }.Select(x => ((int)Math.Round(Mathf.Clamp01(x) * 255)).ToString("X2")));
    }

    static string F(Sprite s) { return s == null ? "none" : s.name; }

    /// <summary>The screen as text: the scene, then each active object with what it shows.</summary>
    static void Show(string prefix, TextWriter output)
    {
        output.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var go in Engine.LiveObjects.Where(g => g.activeInHierarchy && g.name.StartsWith(prefix)))
        {
            var s = go.name + " " + F(go.transform.position);
            var cam = go.GetComponent<Camera>();
            if (cam != null) s += " size " + cam.orthographicSize.ToString("F2", CultureInfo.InvariantCulture);
            var text = go.GetComponent<Text>();
            if (text != null) s += " text \"" + text.text + "\"";
            var image = go.GetComponent<Image>();
            if (image != null)
            {
                s += " image " + F(image.sprite) + " " + F(image.color);
                if (image.type == Image.Type.Filled || image.fillAmount < 1) s += " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture);
            }
            var sprite = go.GetComponent<SpriteRenderer>();
            if (sprite != null && sprite.enabled) s += " sprite " + F(sprite.sprite) + " " + F(sprite.color);
            var line = go.GetComponent<LineRenderer>();
            if (line != null && line.enabled)
            {
                s += " line " + F(line.startColor) + " " + string.Join(" ", Enumerable.Range(0, line.positionCount).Select(i => F(line.GetPosition(i))));
            }
            foreach (var audio in go.GetComponents<AudioSource>().Where(x => x.isPlaying))
            {
                s += " audio " + audio.clip.name + " " + audio.pitch.ToString("F2", CultureInfo.InvariantCulture);
            }
            output.WriteLine(s);
        }
    }
}
