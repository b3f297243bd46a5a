using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using PelmeRo;
using Xunit;

namespace BackEnd.Tests
{
    public class InstallerTests
    {
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        static readonly string BrowserFolder = NewTarget();

        // Mono runs a managed .exe found on PATH by its bare name, and looks in the current folder first,
        // so the browser on PATH is a script that runs the IExplore stand-in from its own build folder and
        // keeps its URL and what it printed beside it.
        static InstallerTests()
        {
            Directory.CreateDirectory(BrowserFolder);
            string script = BrowserFolder + "IExplore.exe";
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$0.url\"\nmono \"" + Bin.Replace("/tests/BackEnd.Tests/", "/stubs/IExplore/") + "IExplore.exe\" \"$1\" > \"$0.tmp\" 2>&1\nmv \"$0.tmp\" \"$0.out\"\n");
            Process.Start("chmod", "+x " + script).WaitForExit();
            Environment.SetEnvironmentVariable("PATH", BrowserFolder + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        // The installer host stand-in: the setup's parameters, then the installer assembly.
        static void Commit(string target, string iis, string app = "BinarySetup")
        {
            File.Delete(BrowserFolder + "IExplore.exe.out");
            InstallHost.Main(new[] { "APP=" + app, "VERSION=1.0", "IIS=" + iis, "SITE=1", "VDIR=MSServices", "PROGDIR=" + target,
                "MANUFACTURER=M", "PRODNAME=P", "TARGET=" + target, typeof(MSBinarySetup).Assembly.Location });
        }

        static string NewTarget()
        {
            return Path.Combine(Path.GetTempPath(), "msi-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        static string Browsed()
        {
            string output = BrowserFolder + "IExplore.exe.out";
            for (int i = 0; i < 600 && !File.Exists(output); i++)
                Thread.Sleep(100);
            return File.ReadAllText(output);
        }

        static void WriteTemplates(string web)
        {
            Directory.CreateDirectory(web);
            File.WriteAllText(Path.Combine(web, "index.htm"), "<a href=\"http://localhost:{Port}/{VDir}/Sample.dl\">{Version}</a>");
            File.WriteAllText(Path.Combine(web, "web.config"), "<configuration><!-- {WebFolder}|{AppFolder}|{Port}|{VDir}|{Version} --></configuration>");
        }

        [Fact]
        public void VsServerTypeFillsTheTokensOfIndexAndWebConfig()
        {
            string target = NewTarget();
            string web = Path.Combine(target, "BriteZa", "Web");
            WriteTemplates(web);

            Commit(target, "VS");

            Assert.Equal("<a href=\"http://localhost:50941/MSServices/Sample.dl\">1.0</a>", File.ReadAllText(Path.Combine(web, "index.htm")));
            Assert.Equal("<configuration><!-- " + target + "BriteZa\\Web\\|" + target + "|50941|MSServices|{Version} --></configuration>",
                File.ReadAllText(Path.Combine(web, "web.config")));
        }

        [Fact]
        public void IisServerTypeFillsTheTargetsFilesAndOpensThePage()
        {
            string target = NewTarget();
            WriteTemplates(target);

            Commit(target, "IIS");

            Assert.Equal("<a href=\"http://localhost:80/MSServices/Sample.dl\">1.0</a>", File.ReadAllText(target + "index.htm"));
            Assert.Equal("<configuration><!-- " + target + "|" + target + "M\\P\\1.0\\|80|MSServices|{Version} --></configuration>",
                File.ReadAllText(target + "web.config"));
            Browsed();
            Assert.Equal("http://localhost:80/MSServices/index.htm\n", File.ReadAllText(BrowserFolder + "IExplore.exe.url"));
        }

        [Fact]
        public void UnknownServerTypeStopsBeforeAnyFileIsFilled()
        {
            string target = NewTarget();
            WriteTemplates(target);

            var e = Assert.Throws<ApplicationException>(() => Commit(target, "Apache"));

            Assert.Equal("Unknown Server type Apache", e.Message);
            Assert.Contains("{Port}", File.ReadAllText(target + "index.htm"));
        }

        [Fact]
        public void CassiniServerTypeServesTheInstalledSiteAndItsServices()
        {
            string target = NewTarget();
            string web = target + "Web" + Path.DirectorySeparatorChar;
            string site = Bin;
            while (!File.Exists(Path.Combine(site, "BackEnd.slnx")))
                site = Path.GetDirectoryName(site.TrimEnd(Path.DirectorySeparatorChar));
            site = Path.Combine(site, "002_MSServices", "site");
            Directory.CreateDirectory(web + "App_Data");
            foreach (string file in new[] { "index.htm", "web.config", "App_Data/Products.xml" })
                File.Copy(Path.Combine(site, file), web + file);
            File.Copy(Bin + "MS_CassiniWebServer.exe", target + "MS_CassiniWebServer.exe");
            try
            {
                Commit(target, "Cassini");

                string page = File.ReadAllText(web + "index.htm");
                Assert.Contains("http://localhost:6905/MSServices/", page);
                Assert.Equal(page, Browsed());
            }
            finally
            {
                foreach (string process in Directory.GetDirectories("/proc"))
                {
                    int id;
                    if (int.TryParse(Path.GetFileName(process), out id)
                        && ReadCommandLine(process).Contains(target + "MS_CassiniWebServer.exe"))
                        Process.GetProcessById(id).Kill();
                }
            }
        }

        static string ReadCommandLine(string process)
        {
            try { return File.ReadAllText(Path.Combine(process, "cmdline")); }
            catch (IOException) { return ""; }
        }
    }
}
