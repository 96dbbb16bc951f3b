/*
 * Runs the game from a console. Boot resets the engine, points the persistent data path at the
 * given folder, sets the layer collision rules, registers prefabs and scenes, loads scene 0 and
 * runs half a second of frames. Main then reads one command per line and maps it to Click, Aim or
 * Wait, each of which advances the engine. After each handled command, Report prints the log lines
 * that are new and a Status summary read from the live scene. logShown is the only state kept
 * between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Database;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace GameHost
{
    /// <summary>
    /// The engine player's part: registers the resources and scenes, loads scene 0, runs the
    /// frames and feeds the player's input.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// How many of Debug.Lines NewLog has already returned; Boot sets it back to zero along
        /// with the engine reset.
        /// </summary>
        static int logShown;

        public static void Boot(string dataPath)
        {
            Engine.Reset();
            logShown = 0;
            Application.persistentDataPath = dataPath;
            // The project's physics settings: balls pass through balls, piercing balls through blocks.
            Physics2D.IgnoreLayerCollision(Prefabs.BallLayer, Prefabs.BallLayer);
            Physics2D.IgnoreLayerCollision(Prefabs.BallLayer, Prefabs.PiercingLayer);
            Physics2D.IgnoreLayerCollision(Prefabs.PiercingLayer, Prefabs.PiercingLayer);
            Physics2D.IgnoreLayerCollision(Prefabs.PiercingLayer, Prefabs.BlockLayer);
            // Both registrations come before LoadScene(0), so the menu builder and the resources
            // it loads exist when the scene is built.
            Prefabs.Register();
            Scenes.Register();
            SceneManager.LoadScene(0);
            Wait(0.5f);
        }

        public static void Wait(float seconds) => Engine.Run(seconds);

        /// <summary>Presses the n-th active button or toggle of that name; false when there is none to press.</summary>
        public static bool Click(string name, int n = 1)
        {
            // Matches active objects by name, takes a Button or else a Toggle, and keeps
            // interactable ones only. n is 1-based, so n = 2 skips the first match; with n = 0 or
            // below, Skip skips nothing and the call acts as n = 1.
            var target = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy)
                .Select(g => (Selectable)g.GetComponent<Button>() ?? g.GetComponent<Toggle>())
                .Where(s => s != null && s.interactable).Skip(n - 1).FirstOrDefault();
            if (target == null) return false;
            // A toggle is pressed by flipping isOn, as a click on it would.
            if (target is Button b) Engine.Guard(() => b.onClick.Invoke());
            else Engine.Guard(() => ((Toggle)target).isOn = !((Toggle)target).isOn);
            Wait(0.1f);
            return true;
        }

        /// <summary>Presses at a world point, holds a few frames and releases; false when no camera shows one.</summary>
        public static bool Aim(float x, float y)
        {
            if (Camera.main == null) return false;
            // A press while the pause menu or the scene fade covers the screen lands on that UI.
            EventSystem.current.pointerOverUI = Engine.Objects().Any(g => (g.name == "PauseMenu" || g.name == "Fade") && g.activeInHierarchy);
            // The point is projected from z = 0. The press is held for 0.1 s, and one more frame
            // runs so the release is seen.
            var screen = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
            Input.SetPointer(screen, true);
            Wait(0.1f);
            Input.SetPointer(screen, false);
            Engine.Frame();
            return true;
        }

        /// <summary>The game's log lines since the last call.</summary>
        public static IEnumerable<string> NewLog()
        {
            var lines = Debug.Lines.Skip(logShown).ToList();
            logShown = Debug.Lines.Count;
            return lines;
        }

        static string Text(string name) => Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy)?.GetComponent<Text>()?.text;

        public static string Status()
        {
            // Build index 1 is the battle, as Scenes.Register numbers it. Where(b => b) drops
            // destroyed blocks. A block prints as, say, normal 12 (1.45, 3.20) shield.
            if (SceneManager.GetActiveScene().buildIndex == 1)
            {
                var battle = MainBattleCtr._self;
                var blocks = MainBattleCtr.blockList.Where(b => b).Select(b => b.GetComponent<BlockCtr>())
                    .Select(b => string.Format(CultureInfo.InvariantCulture, "{0} {1} ({2:F2}, {3:F2}){4}", b.blockType, b.health,
                        b.transform.position.x, b.transform.position.y, b.ifShield ? " shield" : ""));
                return $"battle: wave {battle.nowWave}, health {battle.playerHealth}/{battle.playerMaxHealth}, balls {MainBattleCtr.ballList.Count}\n  blocks: " + string.Join("; ", blocks);
            }
            var panels = new[] { "SkillPlane", "ShieldPlane", "PopPlane", "ChestPlane", "DeveloperPlane", "LevelUpPlane", "GameEndPlane", "GameSuccessPlane" }
                .Where(p => Engine.Objects().Any(g => g.name == p && g.activeInHierarchy));
            var status = $"menu: gold {Text("Gold")}, gem {Text("Gem")}, stage {Text("Stage")}, level {Text("Level")}, open: {string.Join(", ", panels)}";
            // Each active skill item prints its name and upgrade price. The N in the hint is the
            // position Click counts among active objects named Upgrade.
            var items = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<SkillItemContainer>()).Where(i => i != null)
                .Select(i => $"{i._name.text} {i.upgradeGold.GetComponent<TextMeshProUGUI>().text}");
            return items.Any() ? status + "\n  skills (click Upgrade N): " + string.Join("; ", items) : status;
        }

        public static void Main(string[] args)
        {
            Boot(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ballgame"));
            Console.WriteLine("commands: click NAME [N], aim X Y, wait SECONDS, quit");
            Report();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Repeated spaces give no empty words, so a blank line is skipped. A command that
                // lacks its arguments fails its when guard and falls to default, which prints the
                // usage and continues without a Report. Numbers are parsed with the invariant
                // culture, so 0.5 reads the same on any locale.
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                switch (words[0])
                {
                    case "quit": return;
                    case "click" when words.Length > 1:
                        if (!Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1)) Console.WriteLine("no active button or toggle named " + words[1]);
                        break;
                    case "aim" when words.Length > 2:
                        if (!Aim(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture))) Console.WriteLine("nothing to aim at here");
                        break;
                    case "wait" when words.Length > 1:
                        Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.WriteLine("commands: click NAME [N], aim X Y, wait SECONDS, quit");
                        continue;
                }
                Report();
            }
        }

        static void Report()
        {
            foreach (var l in NewLog()) Console.WriteLine("  log: " + l);
            Console.WriteLine(Status());
        }
    }
}
