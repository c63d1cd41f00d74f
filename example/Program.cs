/*
 * Turns lines of standard input into simulated UI input on the scene that Scene.Build makes, with
 * one engine frame after each command. Main reads lines and passes each to Do, which clicks,
 * drags, presses a key or prints, then calls Engine.Frame. A wait command runs Wait instead, which
 * steps frames until the given seconds have passed. Find resolves the slash paths that click and
 * drag take.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: Unity's part. It builds the scene, then reads one command a line and runs a frame
/// after each, until input ends or the game quits.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame's step, 1/30 s (about 0.0333 s). Every command except wait advances the engine by
    /// this much, and an unpaced Wait steps by it too.
    /// </summary>
    const float FrameTime = 1 / 30f;

    // Paced frames follow the clock, so that tweens, Update timers and DateTime timers agree.
    public static bool paced;

    public static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        // Makes Wait sleep to the wall clock. Left false, Wait would step in exact FrameTime
        // increments without sleeping.
        paced = true;
        Scene.Build();
        Console.WriteLine("commands: click PATH | drag PATH TO | wait SECONDS | key NAME | show");
        string line;
        // Engine.quit is checked before each read, so once a command quits the game no further
        // line is read; a null from ReadLine (end of input) also ends the loop.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    public static void Do(string line)
    {
        // Runs of spaces are dropped, so "click  Title/Level_1" still gives two words.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The key joins the command and its word count, so "drag A B" becomes "drag3" and a
        // command with the wrong number of words falls to default as unknown.
        switch (words[0] + words.Length)
        {
            case "click2":
                GameObject go = Find(words[1]);
                // A null from Find is false here, and Find has already printed "nothing at", so
                // the else branch only reports objects that exist but lack a usable button.
                Button button = go ? go.GetComponent<Button>() : null;
                if (button && go.activeInHierarchy && button.enabled)
                    button.onClick.Invoke();
                else if (go)
                    Console.WriteLine(words[1] + ": no active, enabled button there");
                break;
            case "drag3":
                Drag(Find(words[1]), Find(words[2]));
                break;
            case "wait2":
                // InvariantCulture makes "0.5" parse the same under any locale. The return skips
                // the frame at the end of Do, since Wait runs its own frames.
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "key2":
                if (Enum.TryParse(words[1], out KeyCode key))
                    Engine.Press(key);
                else
                    Console.WriteLine("no key " + words[1]);
                break;
            case "show1":
                Show(Scene.canvas.transform, 0);
                SoundManager sound = SoundManager.instance;
                // The background source is listed first, then each of audios; null entries and
                // stopped sources are left out.
                foreach (AudioSource a in sound.audios.Prepend(sound.bgAudio).Where(a => a && a.isPlaying))
                    Console.WriteLine("playing " + a.clip + " at volume " + a.volume);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        // Unknown or failed commands still cost a frame, so timers advance by FrameTime on every
        // line except wait.
        Engine.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        var clock = Stopwatch.StartNew();
        // last holds the time of the previous frame, so each frame receives time - last as its
        // delta. The loop ends once time reaches seconds, so wait 0 runs no frame and the total
        // can pass seconds by up to one frame.
        for (float time = 0, last = 0; time < seconds; last = time)
        {
            if (paced)
            {
                // Sleeps until one FrameTime after the previous frame, or not at all when behind.
                // Example: last 0.1, clock 0.12 gives (0.1 + 0.0333 - 0.12) * 1000, about 13 ms.
                Thread.Sleep(Math.Max(0, (int)((last + FrameTime - clock.Elapsed.TotalSeconds) * 1000)));
                time = (float)clock.Elapsed.TotalSeconds;
            }
            else
                time += FrameTime;
            Engine.Frame(time - last);
        }
    }

    /// <summary>
    /// PATH names objects from the canvas down, split by '/'; "#N" takes the child at index N.
    /// </summary>
    public static GameObject Find(string path)
    {
        Transform t = Scene.canvas.transform;
        foreach (string part in path.Split('/'))
        {
            // "#N" gives null when N is not a number or is at least childCount. A plain name takes
            // the first child with exactly that name, active or not, so among duplicates only the
            // first can be reached.
            t = part.StartsWith("#") ? (int.TryParse(part.Substring(1), out int i) && i < t.childCount ? t.GetChild(i) : null)
                : Enumerable.Range(0, t.childCount).Select(t.GetChild).FirstOrDefault(c => c.name == part);
            if (t == null)
            {
                Console.WriteLine("nothing at " + path);
                return null;
            }
        }
        return t.gameObject;
    }

    static void Drag(GameObject from, GameObject to)
    {
        // Only the source must be active in the hierarchy; the target serves just for its
        // position.
        if (!from || !to || !from.activeInHierarchy)
        {
            Console.WriteLine("nothing active to drag");
            return;
        }
        // The drag is one jump: begin at the source's world position, then a single OnDrag and the
        // end both at the target's position. A missing handler is skipped by ?.
        var data = new PointerEventData { position = from.transform.position };
        from.GetComponent<IBeginDragHandler>()?.OnBeginDrag(data);
        data.position = to.transform.position;
        from.GetComponent<IDragHandler>()?.OnDrag(data);
        from.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
    }

    static void Show(Transform t, int depth)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            // An inactive object hides its whole subtree, since the recursion below is never
            // reached for it.
            if (!c.gameObject.activeSelf)
                continue;
            var line = new StringBuilder(new string(' ', depth * 2) + c.name);
            Text text = c.GetComponent<Text>();
            Image image = c.GetComponent<Image>();
            CanvasGroup group = c.GetComponent<CanvasGroup>();
            if (text)
                line.Append(" \"" + text.text.Replace("\n", "\\n") + "\"");
            if (image && image.sprite)
                line.Append(" [" + image.sprite + "]");
            // Position, scale and alpha print only when they differ from their defaults; only the
            // x of scale is checked.
            if (c.localPosition.x != 0 || c.localPosition.y != 0)
                line.AppendFormat(CultureInfo.InvariantCulture, " at ({0:0.#}, {1:0.#})", c.localPosition.x, c.localPosition.y);
            if (c.localScale.x != 1)
                line.AppendFormat(CultureInfo.InvariantCulture, " scale {0:0.##}", c.localScale.x);
            if (group && group.alpha != 1)
                line.AppendFormat(CultureInfo.InvariantCulture, " alpha {0:0.##}", group.alpha);
            Console.WriteLine(line);
            Show(c, depth + 1);
        }
    }
}
