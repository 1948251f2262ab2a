/*
 * Turns text commands into actions on the running scene by reflection. Start must run first: it
 * resets the engine, points the save files at the folder, registers the scenes and loads the first
 * one. Execute splits each line into a verb and the rest, hands the rest to Click, TypeText,
 * SetInput, Drag or Show, and after most verbs runs the engine for SettleTime. Type names go
 * through FindType, which stores a "#N" pick in the static pick field; the next Find uses that
 * pick and clears it, so FindType has to run just before the Find it is meant for. Show reads
 * public and serialized fields, plus the visible texts under a component, to print what it
 * displays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

// The host's part of the game: what Unity does before the scripts run. It registers the scenes and the
// prefabs, points the stand-ins' files at the save folder, loads the first scene and turns each line a player
// types into a click, a key, some typing or some waiting.
public static class Host
{
    /// <summary>
    /// Seconds of engine time run after each click, type, input or drag, so coroutines and timers
    /// they start can move on before the next line; wait, show and quit skip it.
    /// </summary>
    public const float SettleTime = 0.25f;

    public static string SaveFolder { get; private set; }

    public static void Start(string saveFolder, string startScene = null)
    {
        // The engine is reset before any path is set or scene registered, so everything registered
        // and loaded below starts from a fresh engine.
        StandIn.Engine.Reset();
        // Resolved against the working directory once, so both files below keep pointing at the
        // same folder.
        SaveFolder = Path.GetFullPath(saveFolder);
        Directory.CreateDirectory(SaveFolder);
        StandIn.Storage.PlayerPrefsFile = Path.Combine(SaveFolder, "PlayerPrefs.json");
        StandIn.PlayFabServer.StoreFile = Path.Combine(SaveFolder, "PlayFab.json");
        Scenes.Register();
        int index = 0;
        if (!string.IsNullOrEmpty(startScene))
        {
            // A scene name matches a GameScenes member in any letter case, and its numeric value
            // is used as the build index; a name that matches no member throws ArgumentException.
            index = (int)Enum.Parse(typeof(RougeGameManager.GameScenes), startScene, true);
        }
        UnityEngine.SceneManagement.SceneManager.LoadScene(index);
        // One engine step makes the load take effect before the first command runs.
        StandIn.Engine.Step();
    }

    // Runs one line of player input and gives back what it shows (for "show"), or an empty string.
    public static string Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with "#" do nothing, not even the settling time.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return "";
        }
        // Split only at the first space, so the rest keeps its own spaces: "type Page.field two
        // words" gives the verb "type" and the rest "Page.field two words".
        string[] parts = line.Split(new[] { ' ' }, 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : "";
        string result = "";
        switch (parts[0])
        {
            case "click":
                Click(rest);
                break;
            case "type":
                TypeText(rest);
                break;
            case "input":
                SetInput(rest);
                break;
            case "drag":
                Drag(rest);
                break;
            case "wait":
                // Invariant culture, so "1.5" parses whatever the machine's locale; wait returns
                // without the extra settling time.
                StandIn.Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return "";
            case "show":
                result = Show(rest);
                Console.Write(result);
                return result;
            // Program's loop stops on "quit" before calling Execute, so here it only does nothing.
            case "quit":
                return "";
            default:
                // Unknown verbs are printed rather than thrown, and skip the settling time.
                Console.WriteLine("unknown command: " + parts[0]);
                return "";
        }
        // Only click, type, input and drag reach this line.
        StandIn.Engine.Run(SettleTime);
        return result;
    }

    public static void Click(string target)
    {
        string[] words = target.Split(new[] { ' ' }, 2);
        // LastIndexOf splits a namespaced name at its last dot, so "StandIn.Input.Set" gives type
        // "StandIn.Input" and method "Set"; with no dot, dot is -1 and Substring throws.
        int dot = words[0].LastIndexOf('.');
        Type type = FindType(words[0].Substring(0, dot));
        string methodName = words[0].Substring(dot + 1);
        // Arguments are split on single spaces, so no argument can itself contain a space.
        string[] args = words.Length > 1 ? words[1].Split(' ') : new string[0];
        // Of the public overloads (or editor buttons) that take that many words (the rest optional), the first whose
        // parameters all take them; strings last.
        MethodInfo method = null;
        object[] values = null;
        // A non-public method counts only if it carries Odin's Button attribute; trailing
        // parameters beyond the given words must be optional and get their defaults.
        foreach (MethodInfo candidate in type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .Where(m => m.Name == methodName && (m.IsPublic || m.IsDefined(typeof(Sirenix.OdinInspector.ButtonAttribute), true)))
            .Where(m => m.GetParameters().Length >= args.Length && m.GetParameters().Skip(args.Length).All(p => p.IsOptional))
            .OrderBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
        {
            try
            {
                // If one of the four exception types is thrown while converting, the candidate is
                // dropped and the next one is tried; with "3", an overload taking an int binds
                // before one taking a string.
                values = candidate.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                method = candidate;
                break;
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
            }
        }
        if (method == null)
        {
            // Also thrown when every candidate had the right count but one of its words failed to
            // convert.
            throw new ArgumentException("no method " + words[0] + " with " + args.Length + " arguments");
        }
        object instance = null;
        if (!method.IsStatic)
        {
            // Instance methods run on the first shown instance of the type, or on the N-th when
            // the name carried "#N".
            instance = Find(type);
            if (instance == null)
            {
                throw new InvalidOperationException("nothing of type " + type.Name + " is on the screen");
            }
        }
        // Invoke wraps anything the method throws in a TargetInvocationException; Program prints
        // its inner exception's message.
        object returned = method.Invoke(instance, values);
        // A returned IEnumerator does nothing until started, so it is started on the instance and
        // runs during the settling time; an IEnumerator from a static method is not started.
        if (returned is IEnumerator routine && instance is MonoBehaviour behaviour)
        {
            behaviour.StartCoroutine(routine);
        }
    }

    public static void TypeText(string target)
    {
        string[] words = target.Split(new[] { ' ' }, 2);
        int dot = words[0].LastIndexOf('.');
        Type type = FindType(words[0].Substring(0, dot));
        // The text is everything after the first space, spaces included, and is empty when nothing
        // follows.
        string text = words.Length > 1 ? words[1] : "";
        // A static field or property of a stand-in control is a host switch, e.g. StandIn.PlayFabServer.Offline.
        FieldInfo hostSwitch = type.Namespace == "StandIn" ? type.GetField(words[0].Substring(dot + 1), BindingFlags.Public | BindingFlags.Static) : null;
        // A public static field is checked before a property, and only on types in the StandIn
        // namespace; the text is converted to the member's type, e.g. "true" for a bool.
        if (hostSwitch != null)
        {
            hostSwitch.SetValue(null, Convert(text, hostSwitch.FieldType));
            return;
        }
        PropertyInfo hostProperty = type.Namespace == "StandIn" ? type.GetProperty(words[0].Substring(dot + 1), BindingFlags.Public | BindingFlags.Static) : null;
        if (hostProperty != null)
        {
            hostProperty.SetValue(null, Convert(text, hostProperty.PropertyType));
            return;
        }
        object owner = Find(type);
        // First throws InvalidOperationException when the type has no public or serialized field
        // of that name.
        FieldInfo field = FieldOf(type, words[0].Substring(dot + 1));
        object input = field.GetValue(owner);
        // A "text" property, such as an InputField's, is preferred; otherwise a public field named
        // "text" is set.
        PropertyInfo textProperty = input.GetType().GetProperty("text");
        if (textProperty != null)
        {
            textProperty.SetValue(input, text);
        }
        else
        {
            input.GetType().GetField("text").SetValue(input, text);
        }
    }

    public static void SetInput(string target)
    {
        // The last word is the value, so the name may contain spaces: "Fire down" presses button
        // Fire and "Horizontal -0.5" sets that axis; a single word such as "Jump" gets the value
        // "1" and sets that axis to 1.
        int last = target.LastIndexOf(' ');
        string name = last > 0 ? target.Substring(0, last) : target;
        string value = last > 0 ? target.Substring(last + 1) : "1";
        if (value == "down" || value == "true")
        {
            StandIn.Input.SetButton(name, true);
        }
        else if (value == "up" || value == "false")
        {
            StandIn.Input.SetButton(name, false);
        }
        else
        {
            StandIn.Input.SetAxis(name, float.Parse(value, CultureInfo.InvariantCulture));
        }
    }

    // Drags the active object of that name by dx, dy: its drag handlers get the move, then the drop.
    public static void Drag(string target)
    {
        string[] words = target.Split(' ');
        // The first active object with that name, in FindObjectsOfType order; First throws when
        // there is none.
        GameObject dragged = UnityEngine.Object.FindObjectsOfType<Transform>().First(t => t.name == words[0] && t.gameObject.activeInHierarchy).gameObject;
        // Only the delta is set on this pointer event, and it belongs to no event system.
        UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData(null);
        pointer.delta = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        // Every drag handler on the object gets the move, then every end-drag handler gets the
        // same event; no begin-drag is sent.
        foreach (UnityEngine.EventSystems.IDragHandler handler in dragged.GetComponents<UnityEngine.EventSystems.IDragHandler>())
        {
            handler.OnDrag(pointer);
        }
        foreach (UnityEngine.EventSystems.IEndDragHandler handler in dragged.GetComponents<UnityEngine.EventSystems.IEndDragHandler>())
        {
            handler.OnEndDrag(pointer);
        }
    }

    // Prints the texts and the shown panels of the first active component of that type: the screen.
    public static string Show(string typeName)
    {
        // FindType sets the pick, so "show LootCard#3" prints the third shown LootCard.
        Type type = FindType(typeName);
        Component component = Find(type) as Component;
        StringBuilder text = new StringBuilder();
        // A missing component gives a line of text, not an exception, so a script can check that a
        // page closed.
        if (component == null)
        {
            text.AppendLine(typeName + ": not on the screen");
            return text.ToString();
        }
        text.AppendLine("[" + typeName + "]");
        // Fields run from the component's own type up to MonoBehaviour; a list or array is printed
        // one element per line, as name[0], name[1] and so on.
        foreach (FieldInfo field in Fields(type))
        {
            object value = field.GetValue(component);
            if (value is IList list && !(value is string))
            {
                for (int i = 0; i < list.Count; i++)
                {
                    Describe(text, field.Name + "[" + i + "]", list[i]);
                }
            }
            else
            {
                Describe(text, field.Name, value);
            }
        }
        // Then each active text-bearing component under it, the component itself included,
        // indented two spaces under its object's name.
        foreach (Component child in component.GetComponentsInChildren<Component>())
        {
            string shown = TextOf(child);
            if (shown != null && child.gameObject.activeInHierarchy)
            {
                text.AppendLine("  " + child.name + ": " + shown);
            }
        }
        return text.ToString();
    }

    static void Describe(StringBuilder text, string name, object value)
    {
        // A destroyed or unassigned Unity object compares equal to null through Unity's operator,
        // so it prints nothing.
        if (value is UnityEngine.Object unityObject && !unityObject)
        {
            return;
        }
        // Texts print their text, objects and components print shown or hidden, and primitives,
        // strings and enums print invariant values; a Transform, a null or any other object prints
        // nothing.
        string shown = TextOf(value);
        if (shown != null)
        {
            text.AppendLine(name + " = " + shown);
        }
        else if (value is GameObject gameObject)
        {
            text.AppendLine(name + ": " + (gameObject.activeInHierarchy ? "shown" : "hidden"));
        }
        else if (value is Component component && !(value is Transform))
        {
            text.AppendLine(name + ": " + (component.gameObject.activeInHierarchy ? "shown" : "hidden"));
        }
        else if (value != null && (value.GetType().IsPrimitive || value is string || value.GetType().IsEnum))
        {
            text.AppendLine(name + " = " + System.Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Null means "not a text", so callers can tell that apart from a text that is empty.
    /// </summary>
    static string TextOf(object value)
    {
        switch (value)
        {
            case UnityEngine.UI.Text uiText:
                return uiText.text;
            case TMPro.TMP_Text tmpText:
                return tmpText.text;
            case UnityEngine.UI.InputField input:
                return input.text;
            default:
                return null;
        }
    }

    // "Type#N" in a line names the N-th component of that type on the screen, e.g. the third loot card.
    static int pick;

    public static object Find(Type type)
    {
        // The pick is taken and cleared at once, so a "#N" affects only this one lookup.
        int skip = pick;
        pick = 0;
        foreach (UnityEngine.Object found in UnityEngine.Object.FindObjectsOfType(type))
        {
            // A Behaviour counts when it is active and enabled, any other Component when its
            // object is active; anything else never counts.
            bool shown = found is Behaviour behaviour ? behaviour.isActiveAndEnabled : found is Component component && component.gameObject.activeInHierarchy;
            // With "#3" skip is 2: the first shown match takes it to 1, the second to 0, and the
            // third passes and is returned.
            if (shown && skip-- <= 0)
            {
                return found;
            }
        }
        return null;
    }

    public static Type FindType(string name)
    {
        // A "#" at position 0 is not read as a pick.
        int hash = name.IndexOf('#');
        pick = 0;
        if (hash > 0)
        {
            // "LootCard#3" gives pick 2 and the name "LootCard"; a non-number after "#" throws
            // FormatException.
            pick = int.Parse(name.Substring(hash + 1)) - 1;
            name = name.Substring(0, hash);
        }
        // The game's assembly is searched first, so a game type shadows an engine type with the
        // same short name; either the full or the short name matches.
        foreach (Assembly assembly in new[] { typeof(RougeGameManager).Assembly, typeof(GameObject).Assembly })
        {
            Type type = assembly.GetTypes().FirstOrDefault(t => t.FullName == name || t.Name == name);
            if (type != null)
            {
                return type;
            }
        }
        throw new ArgumentException("no type " + name);
    }

    static FieldInfo FieldOf(Type type, string name)
    {
        return Fields(type).First(f => f.Name == name);
    }

    static IEnumerable<FieldInfo> Fields(Type type)
    {
        // Stopping at MonoBehaviour leaves out Unity's own fields; DeclaredOnly lists each field
        // once, at the class that declares it.
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                // Public or marked SerializeField: the fields Unity's serializer and inspector
                // would hold.
                if (field.IsPublic || field.IsDefined(typeof(SerializeField), true))
                {
                    yield return field;
                }
            }
        }
    }

    /// <summary>
    /// Strings pass unchanged, enum names parse in any case, and anything else goes through
    /// ChangeType with invariant culture, e.g. "1.5" to a float; failures throw the exception types
    /// Click catches to try the next overload.
    /// </summary>
    static object Convert(string text, Type type)
    {
        if (type == typeof(string))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text, true);
        }
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }
}
