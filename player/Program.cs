using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DinoSimPlayer
{
    /// <summary>
    /// The start: does the engine's part (builds each scene, runs the frames) and takes typed commands.
    /// </summary>
    public static class Game
    {
        public static void Main()
        {
            Boot();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Execute(line))
                {
                    return;
                }
            }
            // The end of input quits the application, as quit does.
            EngineHost.Quit();
        }

        /// <summary>
        /// Registers every scene, builds the persistent managers as the first scene would, then loads the menu.
        /// </summary>
        public static void Boot(string dataPath = null)
        {
            EngineHost.Reset();
            if (dataPath != null)
            {
                Application.persistentDataPath = dataPath;
            }
            GlobalVaribales.NextSceneToLoad = string.Empty;
            GlobalVaribales.HelpCount = 0;
            EngineHost.RegisterScene("Managers", Managers.Create);
            EngineHost.RegisterScene(SceneNames.Menu, MenuScene.Create);
            EngineHost.RegisterScene(SceneNames.Loading, LoadingScene.Create);
            EngineHost.RegisterScene(SceneNames.DinoSelection, DinoSelectionScene.Create);
            EngineHost.RegisterScene(SceneNames.CityLevels, GameplayScene.Create);
            EngineHost.RegisterScene(SceneNames.EgyptLevels, GameplayScene.Create);
            EngineHost.RegisterScene(SceneNames.SeaLevels, GameplayScene.Create);
            EngineHost.LoadSceneNow("Managers");
            SceneManager.LoadScene(SceneNames.Menu);
            EngineHost.Step();
        }

        /// <summary>
        /// Runs one typed command; false once the application quits.
        /// </summary>
        public static bool Execute(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0])
            {
                case "tap":
                    Tap(string.Join(" ", words.Skip(1)));
                    break;
                case "wait":
                    EngineHost.Run(Number(words, 1));
                    break;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    EngineHost.Step();
                    break;
                case "axis":
                    Input.SetAxis(words[1], Number(words, 2));
                    break;
                case "drag":
                    Drag(Number(words, 1), Number(words, 2));
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "quit":
                    EngineHost.Quit();
                    return false;
                default:
                    Console.WriteLine("Commands: tap NAME, wait SECONDS, key KEY, axis NAME VALUE, drag DX DY, screen, quit");
                    break;
            }
            return true;
        }

        static float Number(string[] words, int index) => float.Parse(words[index], CultureInfo.InvariantCulture);

        static bool Shown(Component c)
        {
            if (!c.gameObject.activeInHierarchy)
            {
                return false;
            }
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Presses the shown, interactable button of that name.
        /// </summary>
        public static bool Tap(string name)
        {
            Button button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.enabled && b.interactable && Shown(b));
            if (button == null)
            {
                Console.WriteLine("No button '" + name + "' to tap.");
                return false;
            }
            EngineHost.Step(button.onClick.Invoke);
            return true;
        }

        /// <summary>
        /// One finger dragged across the screen, away from the UI.
        /// </summary>
        static void Drag(float dx, float dy)
        {
            var start = new Vector2(540, 960);
            Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Began, position = start });
            EngineHost.Step();
            Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Moved, position = start + new Vector2(dx, dy), deltaPosition = new Vector2(dx, dy) });
            EngineHost.Step();
            Input.SetTouches(new Touch { fingerId = 1, phase = TouchPhase.Ended, position = start + new Vector2(dx, dy) });
            EngineHost.Step();
            Input.SetTouches();
        }

        /// <summary>
        /// A button's name, its picture where it has one (a locked tile, the sound icon) and "(off)" when not interactable.
        /// </summary>
        static string Describe(Button b)
        {
            Sprite sprite = b.GetComponent<Image>()?.sprite;
            string name = sprite != null ? b.name + " [" + sprite.name + "]" : b.name;
            return b.interactable ? name : name + " (off)";
        }

        public static string Screen()
        {
            var text = new System.Text.StringBuilder();
            text.AppendLine("[" + SceneManager.GetActiveScene().name + "]");
            foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => Shown(t) && t.text != ""))
            {
                text.AppendLine("  " + t.name + ": " + t.text);
            }
            var buttons = UnityEngine.Object.FindObjectsOfType<Button>().Where(b => Shown(b) && b.enabled);
            text.AppendLine("  buttons: " + string.Join(", ", buttons.Select(Describe)));
            foreach (string label in GUI.Labels)
            {
                text.AppendLine("  label: " + label);
            }
            return text.ToString();
        }
    }
}
