/*
 * Drives the game from the console: after the first scene is built and one second is played, each
 * line "ACTION SECONDS" holds that action on the shared keyboard while the host plays that many
 * seconds, then releases it and prints where the player is, and "wait SECONDS" plays time with
 * nothing held.
 */
using System;
using System.Globalization;
using RogueAdventure;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            FirstScene.Start();
            Host.Run(1f);
            PrintPlayer("start");

            string line;
            while (!Host.HasQuit && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // The number is taken after the last space, so an action may contain spaces: "move
                // left 0.5" holds "move left" for 25 frames of 0.02 seconds.
                int split = line.LastIndexOf(' ');
                float seconds;
                if (split < 0 || !float.TryParse(line.Substring(split + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    Console.WriteLine("Expected 'ACTION SECONDS' or 'wait SECONDS': " + line);
                    continue;
                }
                string action = line.Substring(0, split);
                if (action != "wait")
                    Rewired.Keyboard.Hold(action);
                Host.Run(seconds);
                Rewired.Keyboard.Release(action);
                PrintPlayer(line);
            }
        }

        static void PrintPlayer(string after)
        {
            GameObject player = GameMaster.Instance.CurrentPlayer;
            Console.WriteLine("> " + after + ": player at " + (player != null ? player.transform.position.ToString() : "nowhere"));
        }
    }
}
