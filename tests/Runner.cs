using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs each [Fact] of this assembly in a process of its own, since Windows Forms under Mono
    /// shows a second main form of one process unreliably, and closes with "N passed, N failed".
    /// An argument keeps only the tests whose name contains it; "--one Class.Method" runs that
    /// one test here, on the main thread.
    /// </summary>
    internal static class Runner
    {
        [STAThread]
        private static int Main(string[] args)
        {
            var tests = typeof(Runner).Assembly.GetTypes().OrderBy(t => t.FullName)
                .SelectMany(t => t.GetMethods().Where(m => m.IsDefined(typeof(FactAttribute))).OrderBy(m => m.MetadataToken))
                .ToDictionary(m => m.DeclaringType.Name + "." + m.Name);
            if (args.Length == 2 && args[0] == "--one")
            {
                return RunHere(tests[args[1]]);
            }

            int passed = 0, failed = 0;
            foreach (string name in tests.Keys.Where(n => args.Length == 0 || n.Contains(args[0])))
            {
                ProcessStartInfo start = new ProcessStartInfo(Process.GetCurrentProcess().MainModule.FileName,
                    "--debug \"" + typeof(Runner).Assembly.Location + "\" --one " + name)
                { UseShellExecute = false };
                using (Process child = Process.Start(start))
                {
                    bool ended = child.WaitForExit(120000);
                    if (!ended)
                    {
                        child.Kill();
                    }
                    if (ended && child.ExitCode == 0)
                    {
                        passed++;
                        Console.WriteLine("PASS " + name);
                    }
                    else
                    {
                        failed++;
                        Console.WriteLine("FAIL " + name + (ended ? string.Empty : ": timed out"));
                    }
                }
            }
            Console.WriteLine(passed + " passed, " + failed + " failed");
            return failed == 0 ? 0 : 1;
        }

        private static int RunHere(MethodInfo test)
        {
            object instance = null;
            try
            {
                instance = Activator.CreateInstance(test.DeclaringType);
                test.Invoke(instance, null);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine(e is TargetInvocationException ? e.InnerException : e);
                return 1;
            }
            finally
            {
                (instance as IDisposable)?.Dispose();
            }
        }
    }
}
