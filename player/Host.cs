// The host's part, as Unity's player would do it: the host's settings, the frame loop, the intro's
// end event, and the typed commands (one a line on standard input). What happens is printed.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// Drives the game like a device would: the constructor sets up the environment and loads the
    /// first scenes, and Run then reads commands one per line until input ends or a quit is
    /// requested.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// An intro started by a Canvas "mode" trigger lasts IntroSeconds; a later trigger ending
        /// in "end" can shorten what is left to IntroEndSeconds from that moment, but never
        /// lengthens it.
        /// </summary>
        const float IntroSeconds = 4f, IntroEndSeconds = 0.5f;
        readonly TextWriter output;
        /// <summary>
        /// The time at which the pending intro ends, or -1 while no intro is pending; Frame
        /// compares it with Time.time after each engine frame.
        /// </summary>
        double introEnd = -1;
        /// <summary>
        /// Set by Application.OnQuit or the "quit" command; it stops both the command loop in Run
        /// and any "wait" that is still running frames.
        /// </summary>
        bool quitting;

        public static int Main(string[] args)
        {
            new Host(Console.Out, args).Run(Console.In);
            return 0;
        }

        public Host(TextWriter output, string[] args)
        {
            this.output = output;
            // With the invariant culture, "wait 0.5" parses and Format and Show print numbers with
            // a dot on any machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string data = "save";
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // Options that take a value read the next argument through ++i, so the loop
                    // skips it on the following pass.
                    case "--data": data = args[++i]; break;
                    case "--screen":
                        // A value such as "1080x1920" splits at the 'x' into a width of 1080 and a
                        // height of 1920.
                        var wh = args[++i].Split('x');
                        Screen.width = int.Parse(wh[0]); Screen.height = int.Parse(wh[1]);
                        break;
                    case "--country": AndroidDevice.countryCode = args[++i]; break;
                    case "--offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                    // The value is a comma-separated list, and each entry is added as one
                    // installed package name.
                    case "--installed": foreach (var p in args[++i].Split(',')) AndroidDevice.installedPackages.Add(p); break;
                    // Any unknown option throws here, before any scene is loaded or any hook is
                    // set.
                    default: throw new ArgumentException("unknown option " + args[i]);
                }
            }
            Application.persistentDataPath = Path.GetFullPath(data);
            // CreateDirectory leaves an existing folder as it is, so an earlier save folder can be
            // reused.
            Directory.CreateDirectory(Application.persistentDataPath);

            // Each hook turns an engine event into one printed line with its own prefix, so the
            // output can be read line by line.
            Engine.OnError = s => Print("error: " + s);
            Engine.OnLog = s => Print("log: " + s);
            Application.OnOpenURL = u => Print("url: " + u);
            Application.OnQuit = () => { Print("quit"); quitting = true; };
            AudioSource.OnPlay = (s, c) => Print("sound: " + c.name + (c.resourcePath != null ? " (" + c.resourcePath + ")" : ""));
            // Extras print as key="value" with newlines written as \n, which keeps each share on a
            // single output line.
            AndroidDevice.OnStartActivity = intent => Print("share: package=" + (intent.package ?? "none") + " type=" + intent.type + " "
                + string.Join(" ", intent.extras.Select(e => e.Key + "=\"" + System.Convert.ToString(e.Value).Replace("\n", "\\n") + "\"")));
            Animator.OnTrigger = OnAnimatorTrigger;

            // Register must run first, because it fills SceneManager.scenes and builds every
            // prefab that the scenes later look up.
            Scenes.Register();
            SceneManager.scenes[0]();
            // The first frames: the loading scene asks for the main scene, which is built and started.
            for (int i = 0; i < 3; i++) Frame();
        }

        /// <summary>
        /// Flushing after every line keeps printed results in order with the echoed commands when
        /// output is piped.
        /// </summary>
        void Print(string line) { output.WriteLine(line); output.Flush(); }

        // The intro clip of the Canvas ends after a while, sooner once its "end" trigger is set; its
        // last frame's event calls XmlHandler.DisableAnimator.
        void OnAnimatorTrigger(Animator animator, string trigger)
        {
            // Only triggers on the object named "Canvas" whose names start with "mode" affect the
            // intro timer.
            if (animator.gameObject.name != "Canvas" || !trigger.StartsWith("mode")) return;
            double now = Time.time;
            // Example: "modeA" at t=10 sets the end to 14; "modeAend" at t=11 then gives
            // Math.Min(14, 11.5) = 11.5. An end trigger while introEnd is -1 changes nothing.
            if (!trigger.EndsWith("end")) introEnd = now + IntroSeconds;
            else if (introEnd >= 0) introEnd = Math.Min(introEnd, now + IntroEndSeconds);
        }

        void Frame()
        {
            Engine.Frame();
            // The check runs after Engine.Frame, so it compares against the time of the frame that
            // has just run.
            if (introEnd >= 0 && Time.time >= introEnd)
            {
                // The timer is cleared before the message is sent, so the end of the intro fires
                // only once.
                introEnd = -1;
                var canvas = GameObject.Find("Canvas");
                // DisableAnimator is sent only while the Canvas animator is still enabled; if
                // something else has already turned it off, nothing happens.
                if (canvas != null && canvas.GetComponent<Animator>().enabled) canvas.SendMessage("DisableAnimator");
            }
        }

        public void Run(TextReader input)
        {
            string line;
            // The quitting flag is checked before each read, so lines after a quit are never read.
            while (!quitting && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with '#' are skipped without being echoed.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Print("> " + line);
                try { Execute(line); }
                catch (Exception ex) { Engine.Report(ex is TargetInvocationException t ? t.InnerException : ex); }
            }
            // OnApplicationQuit is broadcast only after a quit; it is not broadcast when the input
            // simply runs out.
            if (quitting) Engine.Broadcast("OnApplicationQuit");
        }

        void Execute(string line)
        {
            // Splitting into at most two parts keeps every space in the command's argument text.
            var words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "wait":
                    // The seconds are converted to a frame count rounded to the nearest whole
                    // frame; a quit during the wait stops the remaining frames.
                    int frames = (int)Math.Round(float.Parse(rest) / Engine.FrameTime);
                    for (int i = 0; i < frames && !quitting; i++) Frame();
                    break;
                case "tap":
                    var button = Find(rest).GetComponent<Button>();
                    if (Usable(button, button.interactable)) button.onClick.Invoke();
                    break;
                case "toggle":
                    var toggle = Find(rest).GetComponent<Toggle>();
                    if (Usable(toggle, toggle.interactable)) toggle.isOn = !toggle.isOn;
                    break;
                case "active":
                    var parts = rest.Split(' ');
                    // Any second word other than "on" deactivates the object.
                    Find(parts[0]).SetActive(parts[1] == "on");
                    break;
                case "spawn":
                    // As a settings button: the settings screen goes and the chosen screen comes.
                    var settings = Stack123.CanvasUIInstance.transform.Find("Setting_Screen");
                    // Settings_Screen is looked up only as a direct child of the canvas; if it is
                    // absent, the spawn goes ahead anyway.
                    if (settings) UnityEngine.Object.Destroy(settings.gameObject);
                    int slash = rest.LastIndexOf('/');
                    // The text splits at its last slash, so "UIPrefeb/Mode/TouchNumberMode" gives
                    // the folder "UIPrefeb/Mode" and the name "TouchNumberMode".
                    Stack123.instance.SpawnObjectFromResource(rest.Substring(0, slash), rest.Substring(slash + 1), true);
                    break;
                // The text must be a KeyCode member name. One frame runs right after the press so
                // that scripts see it in their update.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); Frame(); break;
                case "click": Input.PressMouse(); Frame(); break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                case "call": Call(rest); break;
                case "get": Get(rest); break;
                case "set": Set(rest); break;
                case "show": Show(Find(rest.Length == 0 ? "Canvas" : rest), 0); break;
                case "quit": quitting = true; break;
                default: Print("error: unknown command " + words[0]); break;
            }
        }

        bool Usable(Behaviour b, bool interactable)
        {
            // A control counts as usable only if it exists, is active in the hierarchy and reports
            // itself as interactable.
            if (b != null && b.gameObject.activeInHierarchy && interactable) return true;
            Print("ignored: " + (b == null ? "no such control" : "not active or not interactable"));
            return false;
        }

        // A path of names from a scene root, as Transform.Find takes it.
        static GameObject Find(string path)
        {
            // The first segment names a scene root, and the remainder keeps its leading slash. For
            // "Canvas/MainBack" the root is "Canvas" and the remainder is "/MainBack"; for a bare
            // "Canvas" the remainder is empty.
            var first = path.Split('/')[0];
            // If several roots share a name, the first one returned by Engine.Roots is used.
            var root = Engine.Roots().FirstOrDefault(r => r.name == first);
            var t = root == null ? null : root.transform.Find(path.Substring(first.Length));
            if (t == null) throw new ArgumentException("no object at " + path);
            return t.gameObject;
        }

        static Type FindType(string name)
        {
            // Only the short type name is compared, across every loaded assembly, and the first
            // match wins.
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name) ?? throw new ArgumentException("no type " + name);
        }

        // "PATH Component.Member rest" or "Type.Member rest".
        static (object target, Type type, string member, string[] args) Resolve(string text)
        {
            // Examples: "Canvas Stack123.instance" reads from a component on an object, while
            // "Stack123.instance" reads a static member.
            var words = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The mode is decided by whether the first word contains a dot, so an object path that
            // contains a dot is read as a type spec.
            bool onObject = !words[0].Contains('.');
            string spec = onObject ? words[1] : words[0];
            int dot = spec.LastIndexOf('.');
            var type = FindType(spec.Substring(0, dot));
            // For GameObject the found object itself becomes the target; for any other type, its
            // component of that type does.
            object target = !onObject ? null : type == typeof(GameObject) ? Find(words[0]) : Find(words[0]).GetComponent(type);
            if (onObject && target == null) throw new ArgumentException(words[0] + " has no " + type.Name);
            // Every word after the spec is passed on as an argument string.
            return (target, type, spec.Substring(dot + 1), words.Skip(onObject ? 2 : 1).ToArray());
        }

        void Call(string text)
        {
            var (target, type, member, args) = Resolve(text);
            // A call with no target looks only at static methods, and a call with a target looks
            // only at instance methods.
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (target == null ? BindingFlags.Static : BindingFlags.Instance);
            // Overloads are told apart only by parameter count, and the first method with that
            // name and count is taken.
            var method = type.GetMethods(flags).First(m => m.Name == member && m.GetParameters().Length == args.Length);
            var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
            var result = method.Invoke(target, values);
            // A method that returns an IEnumerator is run as a coroutine on its target, or on
            // Stack123.instance for a static call; void methods and coroutines print nothing.
            if (result is IEnumerator routine) ((MonoBehaviour)target ?? Stack123.instance).StartCoroutine(routine);
            else if (method.ReturnType != typeof(void)) Print(member + " returned " + Format(result));
        }

        static object Convert(string word, Type type)
        {
            // "@PATH" passes the object found at PATH, or its component matching the parameter
            // type.
            if (word.StartsWith("@"))
            {
                var go = Find(word.Substring(1));
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            if (type == typeof(string)) return word;
            if (type == typeof(bool)) return bool.Parse(word);
            // Other types go through ChangeType with the invariant culture, so "0.5" becomes a
            // float 0.5.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }

        // Prints a field or property, as the inspector shows it.
        void Get(string text)
        {
            var (target, type, member, _) = Resolve(text);
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
            // A field is looked for first and then a property. An unknown member fails with an
            // exception, which Run reports.
            object value = type.GetField(member, flags) is FieldInfo f ? f.GetValue(target) : type.GetProperty(member, flags).GetValue(target);
            // The last word of the command labels the value, so "get Canvas Stack123.instance"
            // prints "Stack123.instance = …".
            Print(text.Split(' ').Last() + " = " + Format(value));
        }

        // Sets a field or property, as the inspector does.
        void Set(string text)
        {
            var (target, type, member, args) = Resolve(text);
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
            // Only the first argument after the member name is used as the new value.
            if (type.GetField(member, flags) is FieldInfo f) f.SetValue(target, Convert(args[0], f.FieldType));
            else { var p = type.GetProperty(member, flags); p.SetValue(target, Convert(args[0], p.PropertyType)); }
        }

        static string Format(object value)
        {
            // Strings are handled before IEnumerable; otherwise a string would print as a list of
            // its characters.
            if (value is string s) return s;
            // Items are formatted recursively, so nested lists print as nested brackets.
            if (value is IEnumerable list) return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
            // A Unity object prints its name when its truth test passes, and "null" when it fails.
            if (value is UnityEngine.Object o) return o ? o.name : "null";
            return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        void Show(GameObject go, int depth)
        {
            // Inactive objects are skipped together with all of their children, even children that
            // are themselves active.
            if (!go.activeSelf) return;
            var p = go.transform.localPosition;
            // Each level indents by two spaces, and positions print with at most two decimals,
            // such as "(130, 0)" or "(-65.5, -6)".
            string line = new string(' ', depth * 2) + go.name + string.Format(" ({0:0.##}, {1:0.##})", p.x, p.y);
            var text = go.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text.Replace("\n", "\\n") + "\"";
            var image = go.GetComponent<Image>();
            if (image != null && image.sprite != null) line += " sprite=" + image.sprite.name;
            var toggle = go.GetComponent<Toggle>();
            // Booleans are lowercased so they print as true or false.
            if (toggle != null) line += " isOn=" + toggle.isOn.ToString().ToLower() + " interactable=" + toggle.interactable.ToString().ToLower();
            var button = go.GetComponent<Button>();
            if (button != null) line += " interactable=" + button.interactable.ToString().ToLower();
            Print(line);
            foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
        }
    }
}
