/*
 * Drives the game headlessly from standard input. Main loads scene 0, then reads one command per
 * line and splits it into words, where a quoted span counts as one word. It runs each command
 * through Run and advances the engine by a frame before reading the next line. Run dispatches on
 * the command name and word count; paths go through Resolve and Find, and touch, send and set
 * reach components by reflection in Call and Set, whose string arguments To converts to the target
 * type. All console output passes through Collapse, which folds repeated lines, and Frames prints
 * a scene line whenever the active scene changes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine player's part: loads the menu, then runs one typed command and one frame at a
/// time. Commands: click PATH, wait SECONDS, show [PATH], key NAME, touch PATH [X Y | down | up],
/// send PATH METHOD [ARG], set PATH Component.field VALUE.
/// </summary>
public static class Program
{
    /// <summary>
    /// Reflection lookups in Call and Set see public and non-public instance members, so private
    /// handlers and private serialized fields can be reached.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// Starts below every registered scene index, so the first Frames call prints the scene that
    /// Main loaded.
    /// </summary>
    private static int scene = -1;

    public static void Main()
    {
        // The invariant culture makes float.Parse, Convert.ChangeType and the "0.###" formats use
        // a dot as the decimal separator whatever the machine's locale, so "wait 0.5" means half a
        // second everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var output = new Collapse(Console.Out);
        Console.SetOut(output);
        EngineHost.UsePrefsFile("playerprefs.txt");
        Scenes.Register();
        EngineHost.Load(0);
        Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Each match is either a double-quoted span, yielding its inside without the quotes,
            // or a run of non-space characters: set Menu/MenuPanel/coins/Text Text.text "9 coins"
            // gives four words, the last being 9 coins.
            var args = Regex.Matches(line, "\"([^\"]*)\"|\\S+").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
            if (args.Length == 0)
                continue;
            // Ends any run of repeated output first, so the echoed command is always printed and
            // the previous command's repeat count appears above it.
            output.Break();
            Console.WriteLine("> " + line);
            try
            {
                var message = Run(args);
                if (message != null)
                    Console.WriteLine(message);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps exceptions thrown by an invoked method or property setter; the
                // inner exception is the one the game code threw.
                Console.WriteLine("[error] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
            catch (KeyNotFoundException e)
            {
                // Thrown by Find, with a message that already names the missing path.
                Console.WriteLine(e.Message);
            }
            catch (Exception e)
            {
                // Anything else, such as a number that does not parse, an unknown key name or
                // "touch PATH sideways", is reported as a bad argument.
                Console.WriteLine("bad argument: " + e.Message);
            }
            // wait has already stepped its own frames; every other command, even one that failed,
            // is followed by one frame so its effects show before the next line.
            if (args[0] != "wait")
                Frames(1);
        }
        output.Break();
    }

    /// <summary>The first segment names scene roots; the rest is found below each of them.</summary>
    public static List<GameObject> Resolve(string path)
    {
        // Splitting at the first slash only: "Menu/MenuPanel/coins/Text" gives root name Menu and
        // child path MenuPanel/coins/Text, which FindChild resolves below each root of that name.
        // Roots lacking the child are dropped, so the list may be empty.
        var parts = path.Split('/', 2);
        return EngineHost.Roots.Where(root => root.name == parts[0])
            .Select(root => parts.Length == 1 ? root.transform : root.transform.FindChild(parts[1]))
            .Where(found => found).Select(found => found.gameObject).ToList();
    }

    private static string Run(string[] a)
    {
        // Cases match on name and word count together, so a known command with the wrong number of
        // words falls through to the default message.
        switch (a[0], a.Length)
        {
            case ("wait", 2):
                // Seconds become a whole frame count: with a frame time of 0.02, wait 0.5 runs 25
                // frames, while wait 0 only checks for a scene change.
                Frames((int)Math.Round(float.Parse(a[1]) / EngineHost.FrameTime));
                return null;
            case ("key", 2):
                EngineHost.PressKey(Enum.Parse<KeyCode>(a[1], true));
                return null;
            case ("show", 1):
            case ("show", 2):
                foreach (var go in a.Length == 1 ? EngineHost.Roots : Find(a[1]))
                    Show(go);
                return null;
            case ("click", 2):
                // Objects without a Button contribute null. If no element passes Clickable, null
                // goes to Click, and a false result is reported as not clickable.
                var button = Find(a[1]).Select(go => go.GetComponent<Button>()).FirstOrDefault(EngineHost.Clickable);
                return EngineHost.Click(button) ? null : "not clickable: " + a[1];
            case ("touch", 2):
                // A bare touch is a press followed by a release. The && skips the release when no
                // component had Press, and Find runs again for the second call.
                return Call(Find(a[1]), "Press", null) && Call(Find(a[1]), "Release", null) ? null : "not a touch control: " + a[1];
            case ("touch", 3):
                // Any third word other than down or up throws, which Main reports as a bad
                // argument.
                var verb = a[2] == "down" ? "Press" : a[2] == "up" ? "Release" : throw new FormatException("down or up, not " + a[2]);
                return Call(Find(a[1]), verb, null) ? null : "not a touch control: " + a[1];
            case ("touch", 4):
                // The Vector2 reaches Drag as it is, because To passes through values already of
                // the parameter's type.
                var axis = new Vector2(float.Parse(a[2]), float.Parse(a[3]));
                return Call(Find(a[1]), "Drag", axis) ? null : "not a touch control: " + a[1];
            case ("send", 3):
            case ("send", 4):
                return Call(Find(a[1]), a[2], a.Length == 4 ? a[3] : null) ? null : "no method " + a[2] + " on " + a[1];
            case ("set", 4):
                return Set(Find(a[1]), a[2], a[3]) ? null : "no field " + a[2] + " on " + a[1];
            default:
                return "unknown command: " + string.Join(" ", a);
        }
    }

    private static List<GameObject> Find(string path)
    {
        var found = Resolve(path);
        return found.Count > 0 ? found : throw new KeyNotFoundException("not found: " + path);
    }

    private static void Frames(int count)
    {
        // The loop runs count+1 times. Step 0 only checks the scene, and steps 1 to count each run
        // a frame and check again, so a scene change is reported right after the frame that caused
        // it.
        for (var i = 0; i <= count; i++)
        {
            if (i > 0)
                EngineHost.Frame();
            if (scene != EngineHost.ActiveScene)
                Console.WriteLine("[scene] " + (scene = EngineHost.ActiveScene));
        }
    }

    private static void Show(GameObject go)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!go.activeInHierarchy)
            return;
        var text = go.GetComponent<Text>();
        var image = go.GetComponent<Image>();
        var slider = go.GetComponent<Slider>();
        var button = go.GetComponent<Button>();
        var scale = go.transform.localScale;
        var line = "";
        if (text)
            line += " \"" + text.text + "\"";
        if (image)
            line += " image " + image.fillAmount.ToString("0.###");
        if (slider)
            line += " slider " + slider.value.ToString("0.###");
        if (button)
            line += EngineHost.Clickable(button) ? " [button]" : " [button off]";
        // A scale is printed only when it differs from 1,1,1, using Vector3's default formatting.
        if (scale.x != 1 || scale.y != 1 || scale.z != 1)
            line += " scale " + scale;
        // A line is printed only when at least one part was added, as in Menu/MenuPanel/coins/Text
        // "120"; children are visited either way.
        if (line != "")
            Console.WriteLine(PathOf(go.transform) + line);
        for (var i = 0; i < go.transform.childCount; i++)
            Show(go.transform.GetChild(i).gameObject);
    }

    private static string PathOf(Transform transform)
    {
        // Recurses up to the root, so the printed path has the form that Resolve accepts back.
        return transform.parent == null ? transform.name : PathOf(transform.parent) + "/" + transform.name;
    }

    /// <summary>Like SendMessage: calls the method on every component of the objects that has it.</summary>
    private static bool Call(List<GameObject> objects, string name, object arg)
    {
        var called = false;
        // The component list is built before any call, so components that a call adds or removes
        // do not change which ones are visited.
        foreach (var component in objects.SelectMany(go => go.GetComponents<Component>()).ToList())
        {
            // Only the first method with that name and the right parameter count is used, zero
            // without an argument and one with it; other overloads are ignored.
            var method = component.GetType().GetMethods(Members)
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (arg == null ? 0 : 1));
            if (method == null)
                continue;
            method.Invoke(component, arg == null ? null : new[] { To(arg, method.GetParameters()[0].ParameterType) });
            called = true;
        }
        return called;
    }

    private static bool Set(List<GameObject> objects, string member, string value)
    {
        // For "Slider.value", dot is 6, Slider is compared with each component's short type name,
        // and value is the member. Without a dot, Math.Max turns -1 into 0, the type name becomes
        // empty and nothing matches, so set reports no field.
        var dot = member.IndexOf('.');
        var done = false;
        foreach (var component in objects.SelectMany(go => go.GetComponents<Component>()).Where(c => c.GetType().Name == member.Substring(0, Math.Max(dot, 0))))
        {
            var field = component.GetType().GetField(member.Substring(dot + 1), Members);
            var property = component.GetType().GetProperty(member.Substring(dot + 1), Members);
            // A field wins over a property of the same name. Every matching component is set, and
            // done records whether any of them had the member.
            if (field != null)
                field.SetValue(component, To(value, field.FieldType));
            else if (property != null)
                property.SetValue(component, To(value, property.PropertyType));
            done |= field != null || property != null;
        }
        return done;
    }

    private static object To(object value, Type type)
    {
        // Values already of the target type pass unchanged, enum names parse ignoring case, and
        // other strings go through Convert.ChangeType in the invariant culture, e.g. "0.25" to a
        // float.
        if (type.IsInstanceOfType(value))
            return value;
        return type.IsEnum ? Enum.Parse(type, (string)value, true) : Convert.ChangeType(value, type);
    }

    /// <summary>Prints a run of identical lines once, then how many there were.</summary>
    private class Collapse : TextWriter
    {
        private readonly TextWriter output;
        private readonly StringBuilder line = new StringBuilder();
        /// <summary>
        /// last holds the text of the run being counted and count its length; null and 0 mean no
        /// run is open.
        /// </summary>
        private string last;
        private int count;

        public Collapse(TextWriter output)
        {
            this.output = output;
        }

        public override Encoding Encoding
        {
            get { return output.Encoding; }
        }

        /// <summary>
        /// TextWriter's string and WriteLine overloads reach this method one character at a time,
        /// so overriding it covers all output.
        /// </summary>
        public override void Write(char value)
        {
            if (value != '\n')
            {
                line.Append(value);
                return;
            }
            // Text is buffered until a newline, and a trailing \r is dropped so Windows line ends
            // compare equal.
            var text = line.ToString().TrimEnd('\r');
            line.Clear();
            // A repeat is only counted and prints nothing until the run ends.
            if (text == last)
            {
                count++;
                return;
            }
            // Example: three identical error lines followed by a different line print the first
            // error, then "(repeated 3 times)", then the new line.
            Break();
            output.WriteLine(last = text);
            count = 1;
        }

        /// <summary>Ends the current run, so the next line is printed even if it is the same.</summary>
        public void Break()
        {
            // A run of one adds no count line.
            if (count > 1)
                output.WriteLine("(repeated " + count + " times)");
            last = null;
            count = 0;
        }
    }
}
