/*
 * The start: loads the village (or, with the argument "yard", the yard) and plays it from typed
 * commands, one a line, as the engine and a player's fingers would. See the README for the commands.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Play
{
    public class Driver
    {
        const string Usage = "Commands: tap NAME, aim DX DY, draw DY, release, key escape, wait SECONDS, background, foreground, show NAME, quit.";
        bool drawing;
        GameManager.GameState state = GameManager.GameState.None;
        string shownCamera;

        /// <summary>Runs one command; false when it was quit.</summary>
        public bool Do(string line)
        {
            // Splitting with RemoveEmptyEntries lets extra spaces between or around words pass. A
            // blank line yields no words, so it does nothing and runs no frame.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            switch (words[0])
            {
                case "tap":
                    // A "tap" with no name throws IndexOutOfRangeException, which Main catches and
                    // answers with Usage.
                    GameObject go = GameObject.Find(words[1]);
                    UIButton button = go == null ? null : go.GetComponent<UIButton>();
                    if (button == null) Console.WriteLine("No button " + words[1] + " on the screen.");
                    else button.Tap();
                    break;
                case "aim":
                    // An aim replaces all touches. The first touch carries the DX DY delta, and
                    // that is the one SmoothMouseLook reads.
                    Input.touches.Clear();
                    Input.touches.Add(new Touch { deltaPosition = new Vector2(Number(words[1]), Number(words[2])) });
                    // While drawing, a still second touch is kept, so the touch count stays two
                    // during an aim.
                    if (drawing) Input.touches.Add(new Touch());
                    break;
                case "draw":
                    drawing = true;
                    Input.touches.Clear();
                    // A draw puts down a still first finger and a second finger whose delta is DY.
                    // For example, "draw -200" gives the second touch a delta of (0, -200) and the
                    // first no delta.
                    Input.touches.Add(new Touch());
                    Input.touches.Add(new Touch { deltaPosition = new Vector2(0, Number(words[1])) });
                    break;
                case "release":
                    drawing = false;
                    // A release lifts every finger and ends the drawing state.
                    Input.touches.Clear();
                    break;
                case "key":
                    Input.keyUp = KeyCode.Escape;
                    break;
                case "wait":
                    // The seconds are turned into a frame count by dividing by Engine.frameTime
                    // and rounding. With a frame time of 0.02 s, "wait 1.5" runs 75 frames. It
                    // returns early, so no extra frame runs and the touches stay as they are.
                    Frames((int)Math.Round(Number(words[1]) / Engine.frameTime));
                    return true;
                case "background":
                case "foreground":
                    // Both words share one case. The flag is true only for "background".
                    Engine.SendToAll("OnApplicationPause", words[0] == "background");
                    break;
                case "show":
                    Show(words[1]);
                    break;
                case "quit":
                    // Quit runs here before false is returned, so Main returns without reaching
                    // its own Engine.Quit.
                    Engine.Quit();
                    return false;
                default:
                    // An unknown command prints Usage and runs no frame.
                    Console.WriteLine(Usage);
                    return true;
            }
            // Every command that reaches here runs exactly one frame, so the engine sees its input
            // once.
            Frames(1);
            // Outside a draw, an aim lasts a single frame: the touch is cleared so the next frame
            // sees no finger. While drawing, the touches stay for later frames.
            if (!drawing && words[0] == "aim") Input.touches.Clear();
            return true;
        }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same way under any system locale. A bad
        /// number throws FormatException, which Main catches.
        /// </summary>
        static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

        /// <summary>Runs frames, printing the game state and the camera that shows whenever they change.</summary>
        public void Frames(int count)
        {
            // The CameraChanger is looked up once per call. When the scene has none, as in the
            // yard, camera lines are never printed.
            CameraChanger cameras = (CameraChanger)UnityEngine.Object.FindObjectOfType(typeof(CameraChanger));
            for (int i = 0; i < count; i++)
            {
                Engine.Frame();
                // The state is printed only when it differs from the last one printed. The
                // assignment inside the expression records it. Because the field starts at None,
                // the first state other than None is printed.
                if (GameManager.State != state) Console.WriteLine("state: " + (state = GameManager.State));
                // The first enabled camera in allCameras list order is taken as the one showing.
                Camera on = cameras == null ? null : cameras.allCameras.Find(c => c.enabled);
                // When no camera is enabled, nothing is printed and the last name is kept.
                if (on != null && on.name != shownCamera) Console.WriteLine("camera: " + (shownCamera = on.name));
            }
        }

        /// <summary>
        /// Prints the position and then only those of the listed components that the object has,
        /// each as a short clause.
        /// </summary>
        static void Show(string name)
        {
            GameObject go = GameObject.Find(name);
            if (go == null)
            {
                Console.WriteLine("Nothing named " + name + " is in the scene.");
                return;
            }
            string text = name + " at " + go.transform.position;
            Rigidbody body = go.GetComponent<Rigidbody>();
            if (body != null) text += ", velocity " + body.velocity + ", kinematic " + body.isKinematic;
            SpawnPool pool = go.GetComponent<SpawnPool>();
            if (pool != null) text += ", " + pool.Count + " spawned";
            Renderer renderer = go.GetComponent<Renderer>();
            if (renderer != null) text += renderer.enabled ? ", shown" : ", hidden";
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null) text += ", volume " + audio.volume.ToString("0.00", CultureInfo.InvariantCulture);
            Camera camera = go.GetComponent<Camera>();
            if (camera != null) text += ", field of view " + camera.fieldOfView;
            Animation animation = go.GetComponent<Animation>();
            if (animation != null && animation.clip != null)
                text += ", animation " + animation.clip.name + " " + animation.wrapMode + (animation.isPlaying ? " playing" : "")
                    + " at " + animation[animation.clip.name].time.ToString("0.00", CultureInfo.InvariantCulture) + " s";
            Console.WriteLine(text);
        }

        public static void Main(string[] args)
        {
            if (args.Length > 0 && args[0] == "yard") Scene.Yard();
            else Scene.Village();
            Driver driver = new Driver();
            // One frame runs before any command is read, so the starting state and camera are
            // printed first.
            driver.Frames(1);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The input line is echoed, so the output reads as a transcript of commands and
                // their effects.
                Console.WriteLine("> " + line);
                try
                {
                    if (!driver.Do(line)) return;
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
                {
                    Console.WriteLine(Usage);
                }
            }
            // The end of input quits the engine just as "quit" does.
            Engine.Quit();
        }
    }
}
