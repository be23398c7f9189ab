// The typed commands: what a player's screen and keyboard and the editor would do to the scene.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Commands
    {
        /// <summary>
        /// Invariant culture so numbers such as 0.5 parse and print with a dot whatever the
        /// machine's locale.
        /// </summary>
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Runs one command line; false once the run should end.</summary>
        public static bool Run(string line)
        {
            // Removing empty entries lets extra spaces between words pass; words are positional,
            // so object names with spaces only work where a command takes the rest of the line.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped, and the run goes on.
            if (w.Length == 0 || w[0].StartsWith("#")) return true;
            try
            {
                switch (w[0])
                {
                    case "click": Click(Obj(Rest(w))); break;
                    case "axis": Input.SetAxis(w[1], F(w[2])); break;
                    case "stick": CnControls.CnInputManager.SetAxis(w[1], F(w[2])); break;
                    // Only the exact word closed sets the flag; any other word clears it.
                    case "ad": GMHZ_Show.closedEarly = w[1] == "closed"; break;
                    case "wait": Host.Run(F(w[1])); break;
                    case "screen": Screen(); break;
                    case "inspect": Inspect(Obj(Rest(w))); break;
                    case "menu": Menu(w); break;
                    // Here the path is a single word, w[2] names the message, and any further
                    // words are joined back into one string argument, or null when there are none.
                    case "send": Obj(w[1]).SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); Host.Step(); break;
                    case "move": Obj(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); break;
                    case "load": Host.Load(w[1]); Host.Step(); break;
                    // The only command that ends the run.
                    case "quit": Host.Quit(); return false;
                    default: Host.Print("unknown command: " + w[0]); break;
                }
            }
            catch (CommandError e)
            {
                Host.Print(e.Message);
            }
            catch (IndexOutOfRangeException)
            {
                Host.Print("missing argument: " + line);
            }
            catch (Exception e)
            {
                // Menu items run through MethodInfo.Invoke, which wraps whatever the method threw
                // in a TargetInvocationException; unwrapping reports the real exception's type and
                // message.
                Exception inner = e is TargetInvocationException t ? t.InnerException : e;
                Host.Print("error: " + inner.GetType().Name + ": " + inner.Message);
            }
            // Every caught failure is printed and the run continues.
            return true;
        }

        class CommandError : Exception
        {
            public CommandError(string message) : base(message) { }
        }

        /// <summary>
        /// A word that is not a number throws FormatException, which Run prints as an error line.
        /// </summary>
        static float F(string s) { return float.Parse(s, Inv); }

        /// <summary>A PATH that is the rest of the line, so names with spaces can be named.</summary>
        static string Rest(string[] w) { return string.Join(" ", w.Skip(1)); }

        public static GameObject Obj(string path)
        {
            return Host.Find(path) ?? throw new CommandError("no object " + path);
        }

        public static string PathOf(Transform t)
        {
            // Recurses up to the root, so a Text under Canvas/Menu yields Canvas/Menu/Text.
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        /// <summary>A tap: the object's Button, or OnMouseDown on what the tap ray hits there.</summary>
        static void Click(GameObject go)
        {
            // A Button must be active in the hierarchy and both interactable and enabled to be
            // pressed; an object without a Button is treated as a tap into the world instead.
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!go.activeInHierarchy) throw new CommandError("refused: " + go.name + " is not shown");
                if (!button.interactable || !button.enabled) throw new CommandError("refused: " + go.name + " is locked");
                Host.Print("click: " + go.name);
                button.onClick.Invoke();
            }
            else
            {
                Camera cam = Camera.main ?? throw new CommandError("no camera to tap through");
                // Aims at the object's pivot as the main camera sees it, so the ray may meet
                // whatever collider lies in front of the object.
                Input.mousePosition = cam.WorldToScreenPoint(go.transform.position);
                // ~0 tests every layer, up to 10000 units along the ray.
                var hits = Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition), 10000, ~0);
                if (hits.Length == 0) throw new CommandError("tap hits nothing at " + go.name);
                Host.Print("tap: " + hits[0].collider.name);
                // DontRequireReceiver keeps a hit collider with no OnMouseDown handler from
                // raising an error.
                hits[0].collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
            }
            Host.Step();
        }

        static void Screen()
        {
            // A screen counts as shown when its object is active and either it lists no canvases
            // or every listed canvas exists and is active; Distinct prints each screen type once.
            var shown = Host.SceneObjects().SelectMany(g => g.GetComponents<Animals.Screen>())
                .Where(s => s.gameObject.activeInHierarchy && (s.canvases.Count == 0 || s.canvases.All(c => c != null && c.activeInHierarchy)))
                .Select(s => s.GetType().Name).Distinct();
            Host.Print("screens: " + string.Join(", ", shown));
            foreach (var go in Host.SceneObjects().Where(g => g.activeInHierarchy))
            {
                string path = PathOf(go.transform);
                foreach (var t in go.GetComponents<Text>().Where(t => t.enabled)) Host.Print("text " + path + ": " + t.text);
                foreach (var b in go.GetComponents<Button>()) Host.Print("button " + path + (b.interactable ? "" : " (locked)"));
                foreach (var s in go.GetComponents<Slider>()) Host.Print("slider " + path + ": " + s.value.ToString("0.##", Inv));
                // Only partly filled images are listed, so a bar at 0.25 prints fill 0.25 while
                // full images print nothing.
                foreach (var i in go.GetComponents<Image>().Where(i => i.enabled && i.fillAmount < 1)) Host.Print("image " + path + ": fill " + i.fillAmount.ToString("0.##", Inv));
            }
        }

        static void Inspect(GameObject go)
        {
            Host.Print(PathOf(go.transform) + (go.activeInHierarchy ? " active" : " inactive") + " at " + go.transform.position + " tag " + go.tag);
            foreach (var c in go.GetComponents<Component>())
            {
                // Only public instance fields are listed, so private serialized values do not
                // appear.
                var fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                    .Select(f => f.Name + "=" + Show(f.GetValue(c)));
                Host.Print("  " + c.GetType().Name + ": " + string.Join(", ", fields));
            }
        }

        static string Show(object v)
        {
            // Checked before the null test because a destroyed Unity object is not a C# null but
            // its bool conversion is false; it then prints null instead of reading its name.
            if (v is UnityEngine.Object o) return o ? o.name : "null";
            if (v == null) return "null";
            // Strings come before IEnumerable, since a string is enumerable and would otherwise
            // print as a list of characters.
            if (v is string s) return "\"" + s + "\"";
            // Up to three decimals, so 1.23456 prints 1.235.
            if (v is float f) return f.ToString("0.###", Inv);
            if (v is IEnumerable e) return "[" + string.Join(", ", e.Cast<object>().Select(Show)) + "]";
            return Convert.ToString(v, Inv);
        }

        /// <summary>`menu PATH [COMPONENT/]LABEL`: PATH may hold spaces (the first object named by the
        /// leading words that has the item wins); COMPONENT picks one of several components with that label.</summary>
        static void Menu(string[] w)
        {
            // Tries the shortest path first: for menu Tree (1) Sort it looks up Tree with item (1)
            // Sort, then Tree (1) with item Sort, stopping at the first that runs.
            for (int i = 2; i < w.Length; i++)
            {
                GameObject go = Host.Find(string.Join(" ", w.Skip(1).Take(i - 1)));
                if (go != null && Menu(go, string.Join(" ", w.Skip(i)))) return;
            }
            // Reached when no prefix named both an existing object and a matching item.
            throw new CommandError("no context menu: " + Rest(w));
        }

        static bool Menu(GameObject go, string item)
        {
            // Splits at the first slash only: Path/Sort gives component Path and label Sort, while
            // a label with no slash matches on any MonoBehaviour of the object.
            string[] parts = item.Split('/', 2);
            string label = parts[parts.Length - 1];
            // Walking base types with DeclaredOnly finds private context-menu methods declared on
            // base classes, which GetMethods on the runtime type alone would not return.
            foreach (var c in go.GetComponents<MonoBehaviour>().Where(c => parts.Length == 1 || c.GetType().Name == parts[0]))
                for (Type t = c.GetType(); t != null; t = t.BaseType)
                    foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttributes<ContextMenu>().Any(a => a.menuItem == label))
                        {
                            Host.Print("menu: " + c.GetType().Name + "/" + label);
                            // Context-menu methods take no arguments; the first match runs and the
                            // search stops.
                            m.Invoke(c, null);
                            Host.Step();
                            return true;
                        }
            return false;
        }
    }
}
