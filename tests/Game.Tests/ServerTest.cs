using System;
using GameServer;

namespace Game.Tests
{
    /// <summary>A test with the server stand-in on free loopback ports and the client pointed at it.</summary>
    public abstract class ServerTest : IDisposable
    {
        protected readonly Server server = new Server(0, new[] { 0, 0, 0, 0 });

        protected ServerTest()
        {
            server.Log = s => { };
            server.Start();
            Fresh();
        }

        /// <summary>An empty world with the client's settings pointed at the server.</summary>
        protected void Fresh()
        {
            World.Reset();
            UserInfo.URL = "127.0.0.1";
            UserInfo.Port = server.HallPort;
            UserInfo.netChar = string.Empty;
        }

        public virtual void Dispose()
        {
            foreach (Exception e in UnityEngine.EngineHost.LoggedExceptions) Console.Error.WriteLine(e);
            World.Reset();
            server.Stop();
        }
    }
}
