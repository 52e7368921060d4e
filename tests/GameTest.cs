using System;
using System.IO;
using DinoSimPlayer;
using DinosaurSim2019;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DinoSim.Tests
{
    /// <summary>
    /// Each test starts the game from a fresh world and its own save folder, and plays it by typed commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();
        protected readonly string DataPath = Directory.CreateTempSubdirectory("dinosim").FullName;

        protected GameTest()
        {
            Console.SetOut(output);
            // Every test draws the same numbers, so a run can be repeated.
            UnityEngine.Random.InitState(0);
            Game.Boot(DataPath);
        }

        public void Dispose()
        {
            Console.SetOut(console);
            // The scripts threw nothing while the test played.
            string[] errors = EngineHost.Errors.ToArray();
            EngineHost.Reset();
            Directory.Delete(DataPath, true);
            Assert.Empty(errors);
        }

        protected static GameData Data => GameDataHandler.Instance.GameData;

        /// <summary>
        /// Runs the commands and returns what they printed.
        /// </summary>
        protected string Play(params string[] commands)
        {
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                Game.Execute(command);
            }
            return output.ToString();
        }

        protected string Screen() => Game.Screen();

        /// <summary>
        /// Counts these kills as the killed units would report them.
        /// </summary>
        protected static void Kill(params LevelManagerHandler.TargetTypes[] targets)
        {
            foreach (LevelManagerHandler.TargetTypes target in targets)
            {
                TargetManager.Instance.DeathObject(target);
            }
        }

        /// <summary>
        /// Quits, saving the data, and starts again on the same save folder.
        /// </summary>
        protected void Restart()
        {
            Play("quit");
            Game.Boot(DataPath);
        }

        /// <summary>
        /// Skips the tutorial the way its completion does, with the given levels open.
        /// </summary>
        protected void TutorialDone(int unlockedLevel = 3)
        {
            Data.HelpValue = 1;
            Data.UnlockedLevel = unlockedLevel;
        }

        /// <summary>
        /// Plays from the menu to a level (2 to 22, the tutorial done) with that dino, up to its mission page.
        /// </summary>
        protected void StartLevel(int level, int dino = 1)
        {
            TutorialDone(Math.Max(level, Data.UnlockedLevel));
            Data.DinoUnlockSystem[dino - 1] = 1;
            Data.LastSelectedDinosaur = dino;
            Play("wait 3", "tap Play", "wait 2", "tap Level" + level, "wait 4", "tap Select", "wait 4");
        }
    }
}
