using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The command lines the example reads, each one input or event that Unity would deliver:
///   wait S                      run S seconds of frames
///   call OBJECT METHOD [ARG]    a button press: SendMessage(METHOD, ARG) on the active object;
///                               ARG is converted to the method's parameter type (an int
///                               parameter also takes a Consts.ActivePage name); METHOD onClick
///                               invokes the object's Button
///   key escape                  Escape held for one frame
///   down|drag|up OBJECT X Y     pointer event at screen X,Y to the object's handlers; the mouse
///                               button and one touch follow it
///   tilt X                      device acceleration x
///   hit A B / leave A B         contact begins / ends: trigger messages if either collider is a
///                               trigger, else collision messages; B gets it first, then A
///   shot A B                    a particle of A hits B (OnParticleCollision both ways)
///   show                        the active texts, a line per parent object: name "text", ...
/// OBJECT is the name of an active object, or a path "Name/Child/Child"; "Name#2" picks the third
/// active child of that name.
/// </summary>
public static class Commands
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    public static string Execute(string line)
    {
        var output = new StringWriter();
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return "";
        try
        {
            switch (words[0])
            {
                case "wait":
                    Host.Run(Num(words[1]));
                    break;
                case "call":
                    Call(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "key":
                    KeyCode key;
                    if (!Enum.TryParse(words[1], true, out key))
                        throw new CommandError("unknown key: " + words[1]);
                    Host.SetKey(key, true);
                    Host.Step();
                    Host.SetKey(key, false);
                    break;
                case "down":
                case "drag":
                case "up":
                    Pointer(words[0], Find(words[1]), Num(words[2]), Num(words[3]));
                    break;
                case "tilt":
                    Host.SetAcceleration(new Vector3(Num(words[1]), 0, 0));
                    break;
                case "hit":
                case "leave":
                    Contact(Find(words[1]), Find(words[2]), words[0] == "hit");
                    break;
                case "shot":
                    GameObject from = Find(words[1]), to = Find(words[2]);
                    to.SendMessage("OnParticleCollision", from, SendMessageOptions.DontRequireReceiver);
                    from.SendMessage("OnParticleCollision", to, SendMessageOptions.DontRequireReceiver);
                    break;
                case "show":
                    // One line per parent object: its texts as name "text"
                    foreach (var g in Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).GroupBy(t => t.transform.parent))
                        output.WriteLine((g.Key ? g.Key.name : "") + ": " + string.Join(", ", g.Select(t => t.name + " \"" + t.text.Replace("\n", " | ") + "\"")));
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (CommandError e)
        {
            output.WriteLine(e.Message);
        }
        catch (IndexOutOfRangeException)
        {
            output.WriteLine("bad command: " + line.Trim());
        }
        catch (Exception e)
        {
            // Thrown by a handler the host called directly: logged and the run goes on, as in Unity
            Host.Errors.Add(e);
            output.WriteLine(e.GetType().Name + ": " + e.Message);
        }
        return output.ToString();
    }

    class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    static float Num(string s)
    {
        float f;
        if (!float.TryParse(s, NumberStyles.Float, Inv, out f))
            throw new CommandError("not a number: " + s);
        return f;
    }

    static GameObject Find(string spec)
    {
        string[] parts = spec.Split('/');
        GameObject go = GameObject.Find(parts[0]);
        for (int i = 1; go && i < parts.Length; i++)
        {
            string[] p = parts[i].Split('#');
            int index = 0;
            if (p.Length > 1 && !int.TryParse(p[1], out index))
                throw new CommandError("bad index in " + spec);
            go = go.transform.Cast<Transform>()
                .Where(t => t.name == p[0] && t.gameObject.activeInHierarchy)
                .Select(t => t.gameObject).ElementAtOrDefault(index);
        }
        if (!go)
            throw new CommandError("no active object " + spec);
        return go;
    }

    static void Call(GameObject go, string method, string arg)
    {
        if (method == "onClick")
        {
            Button b = go.GetComponent<Button>();
            if (!b || !b.interactable)
                throw new CommandError(go.name + " has no button to press");
            b.onClick.Invoke();
            return;
        }
        if (arg == null)
        {
            go.SendMessage(method);
            return;
        }
        // The parameter type of the first behaviour's method of that name with one parameter
        Type type = go.GetComponents<MonoBehaviour>()
            .SelectMany(mb => mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            .Where(m => m.Name == method && m.GetParameters().Length == 1)
            .Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
        object value;
        try
        {
            value = Convert(arg, type);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            throw new CommandError("bad argument for " + method + ": " + arg);
        }
        go.SendMessage(method, value);
    }

    static object Convert(string arg, Type type)
    {
        int i;
        float f;
        Consts.ActivePage page;
        if (type != null && type.IsEnum)
            return Enum.Parse(type, arg, true);
        if (type == typeof(int) && !int.TryParse(arg, out i) && Enum.TryParse(arg, true, out page))
            return (int)page;
        if (type == typeof(bool))
            return bool.Parse(arg);
        if (type != null && type != typeof(object) && type.IsPrimitive)
            return System.Convert.ChangeType(arg, type, Inv);
        if (type == typeof(string))
            return arg;
        if (int.TryParse(arg, NumberStyles.Integer, Inv, out i))
            return i;
        if (float.TryParse(arg, NumberStyles.Float, Inv, out f))
            return f;
        return arg;
    }

    static void Pointer(string kind, GameObject go, float x, float y)
    {
        var e = new PointerEventData { position = new Vector2(x, y) };
        bool held = kind != "up";
        Host.SetMouse(new Vector3(x, y, 0), held);
        if (held)
            Host.SetTouches(new Touch { position = new Vector2(x, y) });
        else
            Host.SetTouches();

        if (kind == "down")
            foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>())
                h.OnPointerDown(e);
        else if (kind == "drag")
            foreach (IDragHandler h in go.GetComponents<IDragHandler>())
                h.OnDrag(e);
        else
            foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>())
                h.OnPointerUp(e);
    }

    static void Contact(GameObject a, GameObject b, bool begin)
    {
        Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
        if ((ca && ca.isTrigger) || (cb && cb.isTrigger))
        {
            string m = begin ? "OnTriggerEnter" : "OnTriggerExit";
            b.SendMessage(m, ca, SendMessageOptions.DontRequireReceiver);
            a.SendMessage(m, cb, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            string m = begin ? "OnCollisionEnter" : "OnCollisionExit";
            b.SendMessage(m, new Collision(a), SendMessageOptions.DontRequireReceiver);
            a.SendMessage(m, new Collision(b), SendMessageOptions.DontRequireReceiver);
        }
    }
}
