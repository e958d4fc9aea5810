using System;
using System.IO;
using Glide.Engine;
using Resources;
using Xunit;

namespace Glide.Tests
{
    public class SelfTestTests
    {
        [Fact]
        public void ConsoleSelfTestWithoutAScreenChecksSettingsAndLanguagesAndSkipsMenus()
        {
            // A zero-size desktop is what the self test takes as no screen.
            StandIn.StubSetDesktop(0, 0);
            using (var data = new DataFolder())
            {
                string report = DiagnosticRunner.RunDiagnostics(true, null);

                Assert.Contains("[ OK ] Settings save and load", report);
                Assert.Contains("[ OK ] Localization", report);
                Assert.Contains("Menu test skipped: no screen", report);
                Assert.DoesNotContain("[FAIL]", report);
                // The run sets the environment variable named by ResourceStrings.StringResource20
                // to the data folder.
                Assert.Equal(data.Path, Environment.GetEnvironmentVariable(ResourceStrings.StringResource20()));
                Assert.Equal(data.Path, Path.GetDirectoryName(DiagnosticRunner.ReportPath()));
                // The report file holds exactly the text returned.
                Assert.Equal(report, File.ReadAllText(DiagnosticRunner.ReportPath()));
                Assert.Contains(DiagnosticRunner.ReportBody() + Environment.NewLine, report);
            }
        }
    }
}
