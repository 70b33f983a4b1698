// Part of the Unity stand-in: the console that stands in for the screen, mouse and keyboard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class ConsoleCommands
    {
        internal static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return;
            int space = line.IndexOf(' ');
            string cmd = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (cmd)
                {
                    case "click": Click(rest); break;
                    case "call": Call(rest); break;
                    case "type": TypeText(rest); break;
                    case "key": Key(rest); break;
                    case "show": Show(rest); break;
                    case "wait": Wait(rest); break;
                    case "quit": Player.RequestQuit(); break;
                    default: Output.WriteLine("error: unknown command: " + cmd); break;
                }
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }

        private static void Click(string path)
        {
            GameObject go = Resolve(path);
            if (go == null) return;
            Button button = Exact<Button>(go);
            Toggle toggle = Exact<Toggle>(go);
            Selectable s = (Selectable)button ?? toggle;
            if (s == null)
            {
                Output.WriteLine("error: " + path + " has no Button or Toggle");
                return;
            }
            // A click runs onClick or flips the toggle as soon as these checks pass; no
            // EventSystem raycast takes place as it would for a click in Unity, so an object
            // covered by other UI still gets the click.
            if (!go.activeInHierarchy || !s.isEnabled)
            {
                Output.WriteLine("error: " + path + " is not active");
                return;
            }
            if (!s.interactable)
            {
                Output.WriteLine("error: " + path + " is not interactable");
                return;
            }
            if (button != null) button.onClick.Invoke();
            else toggle.isOn = !toggle.isOn;
        }

        private static void Call(string rest)
        {
            string[] tokens = rest.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int k = 1; k < tokens.Length; k++)
            {
                GameObject go = Find(string.Join(" ", tokens, 0, k));
                if (go == null) continue;
                string method = tokens[k];
                string arg = k + 1 < tokens.Length ? string.Join(" ", tokens, k + 1, tokens.Length - k - 1) : null;
                foreach (Component c in go.components.ToArray())
                {
                    foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                    {
                        if (m.Name != method) continue;
                        ParameterInfo[] ps = m.GetParameters();
                        object[] args;
                        if (arg == null && ps.Length == 0) args = new object[0];
                        else if (arg != null && ps.Length == 1 && TryConvert(arg, ps[0].ParameterType, out args)) { }
                        else continue;
                        Engine.Call(c, m, args);
                        return;
                    }
                }
                Output.WriteLine("error: no public method " + method + (arg == null ? "()" : "(" + arg + ")") + " on " + string.Join(" ", tokens, 0, k));
                return;
            }
            Output.WriteLine("error: no object at " + rest);
        }

        private static bool TryConvert(string arg, Type type, out object[] args)
        {
            args = null;
            object value = null;
            CultureInfo inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) value = arg;
            else if (type == typeof(int)) { int i; if (int.TryParse(arg, NumberStyles.Integer, inv, out i)) value = i; }
            else if (type == typeof(float)) { float f; if (float.TryParse(arg, NumberStyles.Float, inv, out f)) value = f; }
            else if (type == typeof(bool)) { bool b; if (bool.TryParse(arg, out b)) value = b; }
            if (value == null) return false;
            args = new[] { value };
            return true;
        }

        private static void TypeText(string rest)
        {
            for (int i = 0; i <= rest.Length; i++)
            {
                if (i < rest.Length && rest[i] != ' ') continue;
                GameObject go = Find(rest.Substring(0, i));
                InputField field = go != null ? Exact<InputField>(go) : null;
                if (field == null) continue;
                field.text = i < rest.Length ? rest.Substring(i + 1) : "";
                return;
            }
            Output.WriteLine("error: no InputField at " + rest);
        }

        private static void Key(string name)
        {
            KeyCode key;
            if (Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key)) Input.Press(key);
            else Output.WriteLine("error: unknown key " + name);
        }

        private static void Show(string path)
        {
            if (path.Length == 0)
            {
                foreach (GameObject root in Engine.roots.ToArray()) ShowTree(root, root.name);
                return;
            }
            GameObject go = Resolve(path);
            if (go != null) ShowTree(go, PathOf(go));
        }

        private static void ShowTree(GameObject go, string path)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.isEnabled || b.destroyed) continue;
                Text text = c as Text;
                InputField input = c as InputField;
                Toggle toggle = c as Toggle;
                if (text != null && text.text.Length > 0) Output.WriteLine(path + ": " + OneLine(text.text));
                else if (input != null) Output.WriteLine(path + ": " + OneLine(input.text));
                else if (toggle != null) Output.WriteLine(path + ": " + (toggle.isOn ? "on" : "off"));
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                ShowTree(child.owner, path + "/" + child.owner.name);
            }
        }

        private static string OneLine(string s)
        {
            return s.Replace("\r", "").Replace("\n", "\\n");
        }

        private static void Wait(string seconds)
        {
            float s;
            if (float.TryParse(seconds, NumberStyles.Float, CultureInfo.InvariantCulture, out s) && s >= 0f) Player.Wait(s);
            else Output.WriteLine("error: wait needs seconds, got '" + seconds + "'");
        }

        private static T Exact<T>(GameObject go) where T : Component
        {
            foreach (Component c in go.components)
            {
                if (c is T && !c.destroyed) return (T)c;
            }
            return null;
        }

        internal static string PathOf(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            for (Transform t = go.transform.parentTransform; t != null; t = t.parentTransform)
            {
                sb.Insert(0, t.owner.name + "/");
            }
            return sb.ToString();
        }

        private static GameObject Resolve(string path)
        {
            GameObject go = Find(path);
            if (go == null) Output.WriteLine("error: no object at " + path);
            return go;
        }

        // PATH = names from a root, '/'-separated; an active match is preferred; never makes placeholders.
        private static GameObject Find(string path)
        {
            string[] parts = path.Trim().Trim('/').Split('/');
            if (parts.Length == 0 || parts[0].Length == 0) return null;
            List<GameObject> matches = new List<GameObject>();
            foreach (GameObject root in Engine.roots.ToArray())
            {
                if (root.name == parts[0]) Collect(root, parts, 1, matches);
            }
            foreach (GameObject m in matches)
            {
                if (m.activeInHierarchy) return m;
            }
            return matches.Count > 0 ? matches[0] : null;
        }

        private static void Collect(GameObject go, string[] parts, int index, List<GameObject> matches)
        {
            if (go.destroyed) return;
            if (index == parts.Length)
            {
                matches.Add(go);
                return;
            }
            foreach (Transform child in go.transform.children)
            {
                if (child.owner.name == parts[index]) Collect(child.owner, parts, index + 1, matches);
            }
        }
    }
}
