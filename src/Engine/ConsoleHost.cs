/*
 * Gives the process a console on demand by attaching to the parent's console or allocating a new
 * one through kernel32, then rebinds Console's standard output and error to auto-flushing UTF-8
 * writers. The static attached flag makes each call after the first return at once.
 */
using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;

namespace Glide.Engine
{
    internal static class ConsoleHost
    {
        private const int AttachParentProcess = -1;
        private static bool attached;

        [DllImport("kernel32.dll")]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int dwProcessId);

        // Attaches the parent process's console, or creates a new one if there is none; output goes out in UTF-8.
        public static void EnsureConsole()
        {
            if (attached) return;
            if (!AttachConsole(AttachParentProcess)) AllocConsole();
            // The flag is set before the writers are swapped, so a failure that the empty catch
            // swallows is not retried on a later call.
            attached = true;
            try
            {
                Console.SetOut(new StreamWriter(Console.OpenStandardOutput(), new UTF8Encoding(false)) { AutoFlush = true });
                Console.SetError(new StreamWriter(Console.OpenStandardError(), new UTF8Encoding(false)) { AutoFlush = true });
            }
            catch { }
        }
    }
}
