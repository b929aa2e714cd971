// Host stand-in for the Unity player: builds the first scene's objects in code, starts the stand-in for the game's
// servers, runs frames of 1/60 s, 60 to a second of the clock, and reads a player's commands from standard input,
// printing what the player sees.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using com.bribevex.Common;
using com.bribevex.Context.Game;
using com.bribevex.nativecode;
using Player.Server;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        private const int FramesPerSecond = 60;

        // Frames run once the scene is built, before the first command is read: the game's start-up.
        private const int StartFrames = 2 * FramesPerSecond;

        private const string Commands =
            "commands: frames N | wait SECONDS | click NAME | type NAME TEXT | hold KEY | release KEY | show | quit";

        private static readonly object s_ErrorLock = new object();
        private static TextWriter s_Errors;
        private static TextWriter s_Log;
        private static GameServers s_Servers;
        private static GameObject s_Hovered;
        private static bool s_Ended;

        public static int Main(string[] args)
        {
            int seed = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--debug")
                {
                    NativeCodeGlobalInterface.DebugFlag = true;
                }
                else if (args[i] == "--editor")
                {
                    NativeCodeGlobalInterface.EditorFlag = true;
                }
                else if (args[i] == "--seed" && i + 1 < args.Length
                    && int.TryParse(args[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
                {
                    i++;
                }
                else
                {
                    Console.Error.WriteLine("usage: Player [--debug] [--editor] [--seed N]");
                    return 2;
                }
            }

            string logPath = RouteLog();
            UnityEngine.Random.SetHostSeed(seed);
            StartServers(seed);
            BuildScene();
            s_Errors.WriteLine("Player started (seed " + seed + "); the game's log goes to " + logPath + ".");
            s_Errors.WriteLine(Commands);
            RunFrames(StartFrames);

            bool echo = Console.IsInputRedirected;
            string line;
            while (!s_Ended && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                if (echo)
                {
                    Console.WriteLine("> " + line);
                }
                Execute(line);
            }
            if (!s_Ended)
            {
                Quit();
            }
            StopServers();
            s_Log.Flush();
            return 0;
        }

        // The engine's log (Debug.Log...) goes to <persistentDataPath>/player.log; errors and exceptions are also
        // printed to standard error, one line each.
        private static string RouteLog()
        {
            s_Errors = Console.Error;
            string path = Path.Combine(Application.persistentDataPath, "player.log");
            StreamWriter writer = new StreamWriter(path, false, new UTF8Encoding(false));
            writer.AutoFlush = true;
            s_Log = TextWriter.Synchronized(writer);
            Console.SetError(s_Log);
            Application.logMessageReceivedThreaded += (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert)
                {
                    lock (s_ErrorLock)
                    {
                        s_Errors.WriteLine(type + ": " + condition);
                    }
                }
            };
            return path;
        }

        // The stand-in for the game's HTTP servers, on 127.0.0.1 at the port the shipped settings name. When the port
        // is taken, the game runs as it would offline.
        private static void StartServers(int seed)
        {
            try
            {
                GameServers servers = new GameServers(seed, Path.Combine(Application.persistentDataPath, "servers.json"));
                servers.Start();
                s_Servers = servers;
            }
            catch (Exception e)
            {
                s_Errors.WriteLine("The game's servers could not start on 127.0.0.1:" + GameServers.DefaultPort + ": " + e.Message);
            }
        }

        private static void StopServers()
        {
            if (s_Servers != null)
            {
                s_Servers.Stop();
            }
        }

        // The first scene, as the Unity player loads it (with the built player's identity): the main camera, the UI
        // root canvas and the game's root.
        public static void BuildScene()
        {
            Application.SetIdentity(NativeCodeGlobalInterface.PackageName, "1.0.0");
            GameObject camera = new GameObject("Main Camera");
            camera.tag = Tag.MainCamera.ToString();
            camera.AddComponent<Camera>();

            // The UIRoot-tagged canvas root (UIModel.UICanvasGo), sized to the screen and centred on it, drawn by its
            // UI2DCamera (which the game's UIStartCommand looks up by name): an orthographic camera in front of the
            // canvas whose view is the screen. As Unity drives a screen-space-camera canvas, the canvas is scaled so
            // that its height is the camera's view height (2 x orthographicSize world units).
            GameObject uiRoot = new GameObject("UICanvas", typeof(RectTransform));
            uiRoot.tag = Tag.UIRoot.ToString();
            RectTransform rect = (RectTransform)uiRoot.transform;
            rect.sizeDelta = new Vector2(Screen.width, Screen.height);
            rect.anchoredPosition = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
            GameObject uiCameraObject = new GameObject("UI2DCamera");
            uiCameraObject.transform.SetParent(uiRoot.transform, false);
            Camera uiCamera = uiCameraObject.AddComponent<Camera>();
            uiCamera.orthographic = true;
            uiCamera.orthographicSize = 5f;
            rect.localScale = Vector3.one * (2f * uiCamera.orthographicSize / Screen.height);
            Canvas canvas = uiRoot.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = uiCamera;
            uiCameraObject.transform.localPosition = new Vector3(0f, 0f, -canvas.planeDistance / rect.localScale.z);

            GameObject eventSystem = new GameObject("EventSystem");
            eventSystem.AddComponent<EventSystem>();

            GameObject game = new GameObject("GameRoot");
            game.AddComponent<GameRoot>();
        }

        // Runs frames until done or until the game asks to quit, 60 to a second of the clock as the Unity player does:
        // the game keeps some rules on DateTime.Now and others on frame time.
        private static void RunFrames(int count)
        {
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 0; i < count && !s_Ended; i++)
            {
                try
                {
                    EngineLoop.RunFrame();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                if (Application.isQuitRequested)
                {
                    Console.WriteLine("The game asked to quit.");
                    s_Ended = true;
                }
                TimeSpan ahead = TimeSpan.FromTicks((i + 1L) * TimeSpan.TicksPerSecond / FramesPerSecond) - clock.Elapsed;
                if (ahead > TimeSpan.Zero)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        private static void Execute(string line)
        {
            string command = line;
            string rest = string.Empty;
            int space = line.IndexOf(' ');
            if (space > 0)
            {
                command = line.Substring(0, space);
                rest = line.Substring(space + 1).Trim();
            }

            int frames;
            double seconds;
            switch (command)
            {
                case "frames":
                    if (int.TryParse(rest, NumberStyles.Integer, CultureInfo.InvariantCulture, out frames) && frames >= 0)
                    {
                        RunFrames(frames);
                        return;
                    }
                    break;
                case "wait":
                    if (double.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0)
                    {
                        RunFrames((int)Math.Round(seconds * FramesPerSecond));
                        return;
                    }
                    break;
                case "click":
                    if (rest.Length > 0)
                    {
                        Click(rest);
                        return;
                    }
                    break;
                case "type":
                    if (rest.Length > 0)
                    {
                        int split = rest.IndexOf(' ');
                        TypeText(split < 0 ? rest : rest.Substring(0, split), split < 0 ? string.Empty : rest.Substring(split + 1));
                        return;
                    }
                    break;
                case "hold":
                case "release":
                    KeyCode key;
                    if (rest.Length > 0 && char.IsLetter(rest[0]) && Enum.TryParse(rest, true, out key))
                    {
                        Input.SetKey(key, command == "hold");
                        RunFrames(1);
                        return;
                    }
                    Console.WriteLine("Unknown key \"" + rest + "\" (e.g. Escape, A, D, Mouse0).");
                    return;
                case "show":
                    SceneQuery.Show(Console.Out);
                    return;
                case "quit":
                    Quit();
                    return;
            }
            Console.WriteLine("Cannot read \"" + line + "\"; " + Commands);
        }

        // The player closes the app: Unity sends OnApplicationQuit.
        private static void Quit()
        {
            Application.Quit();
            Console.WriteLine("Quit.");
            s_Ended = true;
        }

        // Moves the pointer onto the object, then presses and releases the left button there (down, up, click),
        // one frame apart. While Mouse0 is held (`hold Mouse0`), the pressed pointer is only dragged onto it.
        private static void Click(string name)
        {
            GameObject target = SceneQuery.FindOne(name, false, Console.Out);
            if (target == null)
            {
                return;
            }
            string path = SceneQuery.PathOf(target.transform);
            MovePointer(target);
            if (Input.GetMouseButton(0))
            {
                Console.WriteLine("Dragged the pressed pointer onto " + path + ".");
                RunFrames(1);
                return;
            }
            Input.SetMouseButton(0, true);
            bool down = PointerInput.Down(target);
            RunFrames(1);
            if (s_Ended)
            {
                return;
            }
            Input.SetMouseButton(0, false);
            bool up = PointerInput.Up(target);
            bool click = PointerInput.Click(target);
            Console.WriteLine(down || up || click
                ? "Clicked " + path + "."
                : "Clicked " + path + ": nothing there takes the click.");
            RunFrames(1);
        }

        // The pointer moves onto the target: the mouse position goes to the centre of its rect on the screen, the
        // object it leaves gets pointer exit and the target gets pointer enter.
        private static void MovePointer(GameObject target)
        {
            Vector2 screen;
            if (SceneQuery.ScreenCentre(target, out screen))
            {
                Input.SetMousePosition(new Vector3(screen.x, screen.y, 0f));
            }
            if (s_Hovered == target)
            {
                return;
            }
            if (s_Hovered != null && s_Hovered.activeInHierarchy)
            {
                PointerInput.Exit(s_Hovered);
            }
            s_Hovered = target;
            PointerInput.Enter(target);
        }

        // The player types the text into the input field and leaves it.
        private static void TypeText(string name, string text)
        {
            GameObject target = SceneQuery.FindOne(name, true, Console.Out);
            if (target == null)
            {
                return;
            }
            string path = SceneQuery.PathOf(target.transform);
            InputField field = target.GetComponents<InputField>()[0];
            Console.WriteLine(field.SetTextAsPlayer(text)
                ? "Typed \"" + text + "\" into " + path + "."
                : "Cannot type into " + path + " (not interactable or read-only).");
            RunFrames(1);
        }
    }
}
