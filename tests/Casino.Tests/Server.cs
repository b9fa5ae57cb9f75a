using System;
using System.IO;
using GameServer;

namespace Casino.Tests
{
    /// <summary>The server stand-in on this machine, with accounts of its own, for one test.</summary>
    public sealed class Server : IDisposable
    {
        readonly PatchServer _patch;
        readonly RpcServer _rpc;
        readonly string _accounts;

        public Server()
        {
            // a file of its own: the last test's server threads may still be saving theirs
            _accounts = Path.Combine(Path.GetTempPath(), "casino-tests-accounts-" + Guid.NewGuid().ToString("N") + ".json");
            AccountMethods.Store = new Accounts(_accounts);
            _patch = new PatchServer(GameServer.Program.FindWebFolder(), GameServer.Program.HttpPort);
            Tables.WebRoot = _patch.Root;
            _rpc = new RpcServer(GameServer.Program.RpcPort, GameServer.Program.Methods);
            _patch.Start();
            _rpc.Start();
        }

        public Accounts Accounts => AccountMethods.Store;

        public void Dispose()
        {
            _rpc.Stop();
            _patch.Stop();
            try { File.Delete(_accounts); } catch (IOException) { }
        }
    }
}
