using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// What the Unity player does for a test: the code page, the frames, and a clean world.
    /// </summary>
    static class World
    {
        public const float Dt = 1 / 60f;

        static readonly Dictionary<FieldInfo, object> userInfo = new Dictionary<FieldInfo, object>();

        [ModuleInitializer]
        internal static void RegisterCodePages()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            foreach (FieldInfo f in typeof(UserInfo).GetFields(BindingFlags.Static | BindingFlags.Public))
                if (!f.IsLiteral) userInfo[f] = f.GetValue(null) is Array ? ((Array)f.GetValue(null)).Clone() : f.GetValue(null);
        }

        /// <summary>An empty world, and UserInfo as the player starts with it.</summary>
        public static void Reset()
        {
            EngineHost.Reset();
            EngineHost.SceneLoaded = null;
            foreach (KeyValuePair<FieldInfo, object> f in userInfo)
                f.Key.SetValue(null, f.Value is Array ? ((Array)f.Value).Clone() : f.Value);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) EngineHost.Frame(Dt);
        }

        /// <summary>
        /// Runs frames until the condition holds; fails after ten seconds of real time. Game time runs
        /// at most four times as fast as real time, so a slow reply does not outlast the scripts' timeouts.
        /// </summary>
        public static void Until(Func<bool> condition, string what)
        {
            Stopwatch watch = Stopwatch.StartNew();
            float start = Time.time;
            while (!condition())
            {
                if (watch.Elapsed > TimeSpan.FromSeconds(10)) throw new TimeoutException("waited for " + what);
                EngineHost.Frame(Dt);
                do Thread.Sleep(1); while (Time.time - start > 4 * watch.Elapsed.TotalSeconds);
            }
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Dt) + 1);
        }
    }
}
