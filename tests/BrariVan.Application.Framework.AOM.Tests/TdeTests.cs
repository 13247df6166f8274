/*
 * Tests for the static TDE facade. The restart test compiles a small console program against the
 * framework assembly, runs it under mono and reads back the arguments TDE.Restart relaunched it
 * with. The other tests exercise the process-wide application cache from eight threads, the
 * version, host and path facts TDE takes from the program and its configuration, and the
 * preferences-changed event. Tests that touch configuration work inside a TestEnvironment, whose
 * disposal resets TDE's statics and appSettings when the using block ends.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using BrariVan.Core.Configuration;
using Microsoft.CSharp;
using Xunit;

namespace BrariVan.Application.Framework.AOM.Tests
{
    /// <summary>
    /// Restart, application cache, product and deployment facts, tech-preference notice.
    /// </summary>
    public class TdeTests
    {
        /// <summary>
        /// The probe acts on its argument count. With none, it sets the update location from
        /// PROBE_CLICKONCE and calls TDE.Restart. When started again with arguments, it writes them
        /// joined by "|" to the file named in PROBE_RECORD, which is how the test sees what the
        /// restart passed.
        /// </summary>
        private const string RestartProbe = @"
using System;
using System.IO;
using BrariVan.Application.Framework.AOM;
static class RestartProbe
{
    static void Main(string[] args)
    {
        if (args.Length == 0)
        {
            TDE.ClickOnceUpdateLocation = Environment.GetEnvironmentVariable(""PROBE_CLICKONCE"");
            TDE.Restart();
        }
        else
        {
            File.WriteAllText(Environment.GetEnvironmentVariable(""PROBE_RECORD""), string.Join(""|"", args));
        }
    }
}";

        private static string Restart(string probe, string clickOnceLocation)
        {
            // A new random file name on each call keeps the two runs in one test from reading each
            // other's record.
            string record = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + probe + "\"") { UseShellExecute = false };
            start.EnvironmentVariables["PROBE_RECORD"] = record;
            start.EnvironmentVariables["PROBE_CLICKONCE"] = clickOnceLocation;
            // WaitForExit covers only the first instance; the relaunched one may still be running,
            // hence the polling below.
            using (Process process = Process.Start(start))
            {
                process.WaitForExit(30000);
            }
            // Polls up to 300 times at 100 ms, about 30 seconds, for the relaunch to create the
            // record; the extra 200 ms gives it time to finish writing. If the file never appears,
            // ReadAllText throws and the test fails.
            for (int i = 0; i < 300 && !File.Exists(record); i++)
            {
                Thread.Sleep(100);
            }
            Thread.Sleep(200);
            string arguments = File.ReadAllText(record);
            File.Delete(record);
            return arguments;
        }

        [Fact]
        public void Restart_StartsTheProgramAgainWithTheBypassAndClickOnceParameters()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            string probe = Path.Combine(folder, "RestartProbe.exe");
            // The probe is written next to the framework assembly so it can load that assembly
            // when run.
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", Path.Combine(folder, "BrariVan.Application.Framework.AOM.dll") }, probe)
            {
                GenerateExecutable = true
            };
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, RestartProbe);
            Assert.Empty(results.Errors.Cast<CompilerError>().Where(e => !e.IsWarning));

            // With an empty location only the bypass flag comes back; with a location, a second
            // argument "ClickOnceUpdateLocation=" plus the location follows it.
            Assert.Equal("-bypassWindowsAuthentication", Restart(probe, ""));
            Assert.Equal("-bypassWindowsAuthentication|ClickOnceUpdateLocation=http://updates.example/technicianclient.application",
                Restart(probe, "http://updates.example/technicianclient.application"));
        }

        [Fact]
        public void Cache_SetsReadsRemovesAndContainsFromSeveralThreads()
        {
            ApplicationCache cache = TDE.Cache;
            // Each of 8 threads writes key-t-0 to key-t-199 with value i, then removes the even
            // ones, so only odd keys survive; thread 3 leaves key-3-11 = 11 but not key-3-10.
            Thread[] threads = Enumerable.Range(0, 8).Select(t => new Thread(() =>
            {
                for (int i = 0; i < 200; i++)
                {
                    cache["key-" + t + "-" + i] = i;
                }
                for (int i = 0; i < 200; i += 2)
                {
                    cache.Remove("key-" + t + "-" + i);
                }
            })).ToArray();

            foreach (Thread thread in threads) thread.Start();
            foreach (Thread thread in threads) thread.Join();

            try
            {
                // TDE.Cache must hand out the same instance each time, or the threads' writes
                // would not be visible through it.
                Assert.Same(cache, TDE.Cache);
                Assert.False(cache.ContainsKey("key-3-10"));
                Assert.True(cache.ContainsKey("key-3-11"));
                Assert.Equal(11, cache["key-3-11"]);
                // Reading an absent key throws rather than returning null.
                Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => cache["missing"]);
            }
            finally
            {
                // The cache outlives the test, so its keys are removed in finally to keep them
                // away from other tests.
                for (int t = 0; t < 8; t++)
                    for (int i = 0; i < 200; i++)
                        cache.Remove("key-" + t + "-" + i);
            }
        }

        [Fact]
        public void ProductAndDeploymentFacts_ComeFromTheProgramAndTheConfiguration()
        {
            using (new TestEnvironment())
            {
                System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
                // Without an entry assembly the expected version is 0.0.0.0.
                Assert.Equal(entry == null ? "0.0.0.0" : entry.GetName().Version.ToString(), TDE.ProductVersion.ToString());
                Assert.Equal("server.example", TDE.ProductDeploymentValues.ServerHostName);
                // The configuration names server.example as the server host, which is not this
                // machine, so the client is not on the server.
                Assert.False(TDE.IsClientRunningOnServerHost);

                // With ClientDataCacheRoot cleared the path falls back to
                // LocalApplicationData/BrariVan/Cache; setting it afterwards changes the result,
                // so the setting is read on each access.
                Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrariVan", "Cache"), TDE.ClientDataCacheRootPath);
                TestEnvironment.SetSetting("BrariVan.ClientDataCacheRoot", "/var/cache/brarivan");
                Assert.Equal("/var/cache/brarivan", TDE.ClientDataCacheRootPath);

                string executableFolder = Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);
                // Without an update location the bootstrapper location is the parent of the
                // executable's folder, with a trailing separator.
                Assert.Equal(Directory.GetParent(executableFolder).FullName + Path.DirectorySeparatorChar, TDE.BootstrapperLocation);
            }

            // A second environment starts from reset statics, so the host and bootstrapper values
            // computed above are worked out again.
            using (TestEnvironment environment = new TestEnvironment())
            {
                // The server host is this machine's name upper-cased, so the true result below
                // shows the comparison ignores case.
                environment.Write("configuration.xml", "<configurationStore><section name='BrariVan.Deployment'>" +
                    "<parameter name='ServerHostName' value='" + System.Net.Dns.GetHostName().ToUpper() + "' /></section></configurationStore>");
                TDE.ClickOnceUpdateLocation = "http://Updates.example/Client/TechnicianClient.application";

                Assert.True(TDE.IsClientRunningOnServerHost);
                Assert.Equal("http://updates.example/client/", TDE.BootstrapperLocation);
            }
        }

        [Fact]
        public void TechPreferencesChanged_NotifiesTheListeners()
        {
            using (new TestEnvironment())
            {
                // Raised once before anyone subscribes, to show that raising with no listeners
                // does not throw; only the second call is counted.
                TDE.TechPreferencesChanged();
                List<TechPreferencesEventArgs> notices = new List<TechPreferencesEventArgs>();
                TDE.OnTechPreferencesChanged += (s, e) => notices.Add(e);

                TDE.TechPreferencesChanged();

                Assert.Single(notices);
            }
        }
    }
}
