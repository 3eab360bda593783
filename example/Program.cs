// The start: builds the scene, then reads commands from standard input and runs frames of 0.02 s.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Lets get, set and call reach private and static members too, on an object or, when the target is
// a type, on the type itself.
const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

Scene.Build();
Console.WriteLine("Scene built. Commands: set, get, call, mode, down, move, up, wait, show (see README).");
string line;
// Reads until standard input ends; words split on runs of spaces, and blank lines or lines
// starting with # are skipped.
while ((line = Console.ReadLine()) != null)
{
    string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0 || word[0].StartsWith("#")) continue;
    // A failing command prints its message and the loop goes on, so one bad line doesn't stop the
    // run.
    try
    {
        Run(word);
    }
    catch (Exception e)
    {
        Console.WriteLine("error: " + e.Message);
    }
}

void Run(string[] word)
{
    switch (word[0])
    {
        case "show": Console.Write(Host.Show()); break;
        case "wait": Host.Wait(float.Parse(word[1])); break;
        // Finger commands set the input and then run exactly one frame, so the game sees the press
        // or release in that frame before Step clears it.
        case "down": Host.Down(float.Parse(word[1]), float.Parse(word[2])); Host.Step(); break;
        case "move": Host.Move(float.Parse(word[1]), float.Parse(word[2])); Host.Step(); break;
        case "up": Host.Up(); Host.Step(); break;
        case "mode":
            PlayerData.Instance.SetGameMode(word[1]);
            if (word.Length > 2) PlayerData.Instance.selectedLevel = int.Parse(word[2]);
            break;
        case "get": Console.WriteLine(Text(Member(word, out _, out _))); break;
        case "set":
            // The path's last member gets word[3], converted to its type, on the owner that Member
            // found; a static member takes no instance.
            Member(word, out object owner, out MemberInfo member);
            if (member is FieldInfo field) field.SetValue(owner, Parse(word[3], field.FieldType));
            else ((PropertyInfo)member).SetValue(owner, Parse(word[3], ((PropertyInfo)member).PropertyType));
            break;
        case "call":
            object target = Target(word[1], word[2].Split('.')[0]);
            int given = word.Length - 3;
            // Picks the first method of that name that fits the count of given words: one word
            // fits Foo(int a, bool b = false) but not Foo(int a, int b).
            MethodInfo method = (target as Type ?? target.GetType()).GetMethods(Members).FirstOrDefault(m => m.Name == word[2].Split('.')[1]
                && m.GetParameters().Count(p => !p.IsOptional) <= given && given <= m.GetParameters().Length) ?? throw new Exception("no method " + word[2]);
            object[] args = method.GetParameters().Select((p, i) => i < given ? Parse(word[i + 3], p.ParameterType) : p.DefaultValue).ToArray();
            // Missing trailing arguments take their declared defaults. DoNotWrapExceptions lets
            // the method's own exception reach the error line rather than a
            // TargetInvocationException.
            object result = method.Invoke(target is Type ? null : target, BindingFlags.DoNotWrapExceptions, null, args, null);
            if (method.ReturnType != typeof(void)) Console.WriteLine(Text(result));
            break;
        default: Console.WriteLine("unknown command: " + word[0]); break;
    }
}

// The component of that type on the named active object, the type's Instance for a plain singleton, or
// the type itself for a static class.
static object Target(string objectName, string typeName)
{
    Type type = typeof(GameController).Assembly.GetType(typeName) ?? typeof(Host).Assembly.GetType("UnityEngine." + typeName)
        ?? throw new Exception("no type " + typeName);
    if (!typeof(Component).IsAssignableFrom(type))
        return type.GetProperty("Instance")?.GetValue(null) ?? type;
    GameObject go = GameObject.Find(objectName) ?? throw new Exception("no active object " + objectName);
    return go.GetComponent(type) ?? throw new Exception(objectName + " has no " + typeName);
}

// OBJECT Component.member[.member...]: the last member's value, its owner and the member itself.
static object Member(string[] word, out object owner, out MemberInfo member)
{
    string[] path = word[2].Split('.');
    object value = Target(word[1], path[0]);
    owner = null;
    member = null;
    // Each step first records the current value as owner, then either indexes into a list for a
    // numeric name or reads the first field or property of that name;
    // PlayerController.wingPlanes.1 gives the second wing.
    foreach (string name in path.Skip(1))
    {
        owner = value is Type ? null : value;
        if (value is IList list && int.TryParse(name, out int index)) { value = list[index]; continue; }
        member = (value as Type ?? value.GetType()).GetMember(name, Members).FirstOrDefault() ?? throw new Exception("no member " + name);
        value = member is FieldInfo f ? f.GetValue(owner) : ((PropertyInfo)member).GetValue(owner);
    }
    return value;
}

static object Parse(string text, Type type)
{
    // Conversion uses the invariant culture, so 0.5 parses the same on every machine. Enums take
    // their member name, and a Transform takes the name of an active object.
    if (type.IsEnum) return Enum.Parse(type, text);
    if (type == typeof(Transform)) return (GameObject.Find(text) ?? throw new Exception("no active object " + text)).transform;
    if (type == typeof(System.Collections.Generic.List<string>)) return text.Split(',').ToList();
    return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
}

// Strings print as text even though they are enumerable; other collections print comma-joined, and
// null prints as null.
static string Text(object value) =>
    value is IEnumerable list && !(value is string) ? string.Join(",", list.Cast<object>()) : value?.ToString() ?? "null";
