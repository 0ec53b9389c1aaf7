/*
 * Main takes offline mode and the config source from environment variables and has Scenes register
 * the scene builders. It then loads the first scene and runs one frame before reading any input.
 * Command splits each line into at most four words and finds the target object by name. It acts
 * through SendMessage, reflection or the engine, then advances one frame. Show prints the
 * components of a few known kinds with their hierarchy paths, which is how a run's state is read
 * from the output.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: loads the scene named by the argument, then runs the commands read from standard
/// input (call, key, set, wait, show), a frame after each, until the input ends or the game quits.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        // The network counts as available only while OFFLINE is unset; any set value makes the
        // game play offline.
        BPNetworkUtils.IsNetworkAvailable = Environment.GetEnvironmentVariable("OFFLINE") == null;
        // A null CONFIG_URL makes Setup fall back to the local config server.
        Scenes.Setup(Environment.GetEnvironmentVariable("CONFIG_URL"));
        Engine.LoadScene(args.Length > 0 ? args[0] : "Home");
        Engine.Frame();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Command(string line)
    {
        // The limit of four keeps spaces in the last word, so "set Score tk2dTextMesh.text Score
        // 10" gives the value "Score 10".
        var w = line.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        var target = w.Length > 1 ? GameObject.Find(w[1]) : null;
        switch (w[0])
        {
            case "call" when target && w.Length > 2:
                target.SendMessage(w[2]);
                break;
            case "key":
                // w[1] must be a KeyCode name, as in "key Space".
                Engine.Press(Enum.Parse<KeyCode>(w[1]));
                break;
            case "set" when target && w.Length > 3:
                // The member is written as Component.member, so it needs a dot.
                var member = w[2].Split('.');
                var c = target.GetComponent(member[0]);
                var f = c?.GetType().GetField(member[1]);
                var p = c?.GetType().GetProperty(member[1]);
                var type = f?.FieldType ?? p?.PropertyType;
                if (type == null) { Console.WriteLine("No member " + w[2] + " on " + w[1]); return; }
                // The invariant culture makes "0.5" parse the same on every locale. Only
                // convertible types such as string, int, float or bool can be set this way.
                var value = Convert.ChangeType(w[3], type, CultureInfo.InvariantCulture);
                if (f != null) f.SetValue(c, value); else p.SetValue(c, value);
                break;
            case "wait":
                // "wait" lets the engine run for that many seconds and skips the extra frame
                // below.
                Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
                return;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("Can't run: " + line + " (no such command or active object)");
                return;
        }
        Engine.Frame();
    }

    static void Show()
    {
        Console.WriteLine("--- " + Engine.scene);
        foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(Component)))
        {
            // For Player, this lists the names of Player's own true flags, for example "keys
            // keyLeftDown keyJumpPress".
            string shown = c is UISprite s ? "sprite " + s.spriteName
                : c is UILabel l ? "text \"" + l.text + "\""
                : c is UITexture t ? "texture " + (t.mainTexture ? t.mainTexture.name : "none")
                : c is tk2dBaseSprite k ? "sprite " + k.spriteName + " scale " + k.scale + " at " + c.transform.position
                    + (c.GetComponent<Rigidbody2D>() is Rigidbody2D body ? " moving " + body.velocity : "")
                : c is Player player ? "keys" + string.Concat(typeof(Player).GetFields().Where(f => f.DeclaringType == typeof(Player) && (bool)f.GetValue(player)).Select(f => " " + f.Name))
                : c is tk2dTextMesh m ? "text \"" + m.text + "\""
                : c is UIPopupList list ? "list " + string.Join("|", list.items) + ", chosen " + list.value
                : c is Camera cam ? "camera " + cam.backgroundColor + " at " + c.transform.position
                : null;
            if (shown == null) continue;
            string path = c.name;
            // This walks up the parents to build a path such as "Hud/Score".
            for (var p = c.transform.parent; p; p = p.parent) path = p.name + "/" + path;
            Console.WriteLine(path + ": " + shown);
        }
    }
}
