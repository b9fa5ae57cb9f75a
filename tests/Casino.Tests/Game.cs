using System;
using System.IO;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Casino.Tests
{
    /// <summary>Starts the game the way host/ does, on a fresh stand-in, with or without the server stand-in.</summary>
    public sealed class Game : IDisposable
    {
        GameServer.PatchServer _patch;

        public Game(bool serverUp = true)
        {
            Player.PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "casino-tests-prefs.txt");
            Player.PrintLogs = false;
            Player.Reset(true);
            if (serverUp) StartServer();
            Login = Host.Program.Start();
        }

        public LoginController Login { get; }

        public void StartServer()
        {
            _patch = new GameServer.PatchServer(GameServer.Program.FindWebFolder(), GameServer.Program.HttpPort);
            _patch.Start();
        }

        public GameObject Find(string path) => Host.Program.Find(path);

        public bool RunUntil(Func<bool> condition, float seconds = 10f) => Player.RunUntil(condition, seconds);

        public void Dispose()
        {
            _patch?.Stop();
            Player.Reset(true);
        }
    }
}
