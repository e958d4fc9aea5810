using System;
using System.IO;
using Glide.Engine;
using Microsoft.Win32;
using Resources;

namespace Glide.Tests
{
    // Points the program's data folder at a new temporary one, with no trial start in the registry,
    // and puts both back afterwards.
    internal sealed class DataFolder : IDisposable
    {
        internal const string RegistryPath = @"Software\WELVIZA\Glide";
        /// <summary>
        /// The previous value is kept so Dispose can restore it; a null value unsets the variable.
        /// </summary>
        private readonly string _saved = Environment.GetEnvironmentVariable(ResourceStrings.StringResource20());

        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "glide-tests-" + Guid.NewGuid().ToString("N"));

        public DataFolder()
        {
            Environment.SetEnvironmentVariable(ResourceStrings.StringResource20(), Path);
            // With false, a missing key is not an error. This clears any trial start left by
            // another test.
            Registry.CurrentUser.DeleteSubKeyTree(RegistryPath, false);
            // Reset in case an earlier test left saving suspended.
            ConfigStore.SetSaveSuspended(false);
        }

        public string File(string name) => System.IO.Path.Combine(Path, name);

        public static void SetTrialStart(DateTime utc)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(RegistryPath))
                key.SetValue("TrialStart", utc.Ticks.ToString());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(ResourceStrings.StringResource20(), _saved);
            Registry.CurrentUser.DeleteSubKeyTree(RegistryPath, false);
            // The folder may never have been created, for example by a suspended Save.
            if (Directory.Exists(Path)) Directory.Delete(Path, true);
        }
    }
}
