using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in is one world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Drives the game through the host, as its start does, and reads the screen.</summary>
    public abstract class GameTest : IDisposable
    {
        readonly string _lang = Environment.GetEnvironmentVariable("LANG");
        protected GameHost Host;
        protected readonly StringWriter Output = new StringWriter();

        protected void Start(string lang = "en_US.UTF-8", int width = 1080, int height = 1920)
        {
            Environment.SetEnvironmentVariable("LANG", lang);
            Host = new GameHost(width, height, 7, Output);
        }

        public void Dispose() => Environment.SetEnvironmentVariable("LANG", _lang);

        /// <summary>The text shown at a path, or null when it is not on screen.</summary>
        protected string Shown(string path)
        {
            var line = Host.Screen().FirstOrDefault(l => l.key == path);
            return line.key == null ? null : line.value.Trim('"');
        }

        protected void Click(string path) => Assert.Null(Host.Click(path));

        protected static Transform Ui(string path) => GameObject.Find("Canvas").transform.Find(path);

        /// <summary>What the engine printed since the last call.</summary>
        protected string Printed()
        {
            var text = Output.ToString();
            Output.GetStringBuilder().Clear();
            return text;
        }

        /// <summary>From the loading scene to mode two's menu.</summary>
        protected void ModeTwoMenu(int width = 1080, int height = 1920)
        {
            Start(width: width, height: height);
            Host.Wait(3.2f);
        }

        /// <summary>Taps each time the man stands near the back edge of his block, until the score
        /// reaches the given one or the run ends.</summary>
        protected int PlayModeTwo(int score)
        {
            var man = GameObject.Find("Man").transform;
            var game = MODE_TWO.GameManager.Instance;
            for (int f = 0; f < 3000 && game.index < score && MODE_TWO.GameState.state == MODE_TWO.GameState.State.Play; f++)
            {
                bool standing = man.position.y > 0.17f && man.position.y < 0.2f;
                bool nearEdge = game.cube.Any(c => c.transform.position.z - man.position.z > 0.25f && c.transform.position.z - man.position.z < 0.45f);
                if (standing && nearEdge) Host.Tap(); else Host.Wait(1 / 60f);
            }
            return game.index;
        }

        /// <summary>Waits, at most the given frames, for mode two's run to leave play.</summary>
        protected void UntilTheRunEnds(int frames)
        {
            for (int i = 0; i < frames && MODE_TWO.GameState.state == MODE_TWO.GameState.State.Play; i++) Host.Wait(1 / 60f);
        }

        /// <summary>Mode one in play, reached from mode two's start button.</summary>
        protected void ModeOneInPlay(int width = 1080, int height = 1920)
        {
            ModeTwoMenu(width, height);
            Click("MainPanel/StartBtn");
            Host.Wait(1.6f);
        }

        /// <summary>Holds for the distance to the next platform's centre plus extra, then lands.</summary>
        protected void Jump(float extra = 0)
        {
            var game = GameController.Instance;
            var d = game.secCube.transform.position - game.Bottle.transform.position;
            Host.Press();
            Host.Wait((Math.Max(Math.Abs(d.x), Math.Abs(d.z)) + extra) / 4);
            Host.Release();
            Host.Wait(1.2f);
        }
    }
}
