using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

namespace Casino.Tests
{
    /// <summary>
    /// Runs one start of the game as a fresh process would: the test's method runs with its own copy of the
    /// game, the stand-ins and their static state, in an assembly load context of its own.
    /// </summary>
    public static class Isolated
    {
        public static object Run(Type type, string method, params object[] args)
        {
            var context = new Context();
            var copy = context.LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
            try
            {
                return copy.GetMethod(method).Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        class Context : AssemblyLoadContext
        {
            readonly AssemblyDependencyResolver _resolver = new AssemblyDependencyResolver(typeof(Isolated).Assembly.Location);

            protected override Assembly Load(AssemblyName name)
            {
                if (name.Name.StartsWith("xunit")) return null;   // the runner's own, so a failed Assert reports as one
                string path = _resolver.ResolveAssemblyToPath(name);
                return path != null ? LoadFromAssemblyPath(path) : null;
            }
        }
    }
}
