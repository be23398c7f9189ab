using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's world is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the example's scenes through the loop, as its typed commands do.</summary>
    public abstract class Play
    {
        protected Play()
        {
            Host.Output = null;
            Example.Program.Boot();
        }

        protected static void Do(params string[] commands)
        {
            foreach (string c in commands) Example.Commands.Run(c);
        }

        protected static GameObject Obj(string path) { return Example.Commands.Obj(path); }

        protected static T Get<T>(string path) { return Obj(path).GetComponent<T>(); }

        protected static bool Printed(string text) { return Host.Printed.Any(l => l.Contains(text)); }

        protected static void Forget() { Host.Printed.Clear(); }
    }
}
