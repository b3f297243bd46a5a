/*
 * Drives InstallHost.Main with setup parameters and the installer assembly against a fresh
 * temporary target folder, then checks how the index.htm and web.config templates there are filled
 * for each server type. The static constructor puts a shell script named IExplore.exe first on
 * PATH. Commit deletes that script's output file before each run, and Browsed waits for the script
 * to write it again, so a test can read which URL the installer opened and what was printed. The
 * Cassini test copies the site and the sample assemblies into the target and lets the installer
 * start the web server. It then downloads every service link on the page and finally kills that
 * server through /proc.
 */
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
        /// <summary>
        /// Exactly one trailing slash, so plain concatenation works and the Replace of
        /// "/tests/BackEnd.Tests/" in the static constructor finds its segment.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        /// <summary>
        /// Static field initializers run before the static constructor body, so this folder is
        /// already chosen when the constructor creates it.
        /// </summary>
        static readonly string BrowserFolder = NewTarget();

        // Mono runs a managed .exe found on PATH by its bare name, and looks in the current folder first,
        // so the browser on PATH is a script that runs the IExplore stand-in from its own build folder and
        // keeps its URL and what it printed beside it.
        static InstallerTests()
        {
            Directory.CreateDirectory(BrowserFolder);
            string script = BrowserFolder + "IExplore.exe";
            // The script saves its first argument to IExplore.exe.url and runs IExplore.exe from
            // the build folder found by swapping the tests segment of Bin for stubs/IExplore. It
            // writes that program's output to .tmp and renames it to .out only after it exits, so
            // a reader polling for .out never sees half-written output.
            File.WriteAllText(script, "#!/bin/sh\necho \"$1\" > \"$0.url\"\nmono \"" + Bin.Replace("/tests/BackEnd.Tests/", "/stubs/IExplore/") + "IExplore.exe\" \"$1\" > \"$0.tmp\" 2>&1\nmv \"$0.tmp\" \"$0.out\"\n");
            // The shell can only run the script once it is executable; waiting ensures that before
            // PATH points at it.
            Process.Start("chmod", "+x " + script).WaitForExit();
            // Prepending puts this folder ahead of every other PATH entry; the variable is
            // process-wide, so the installer running in this process inherits it.
            Environment.SetEnvironmentVariable("PATH", BrowserFolder + ":" + Environment.GetEnvironmentVariable("PATH"));
        }

        // The installer host stand-in: the setup's parameters, then the installer assembly.
        static void Commit(string target, string iis, string app = "BinarySetup")
        {
            // Removes the previous run's output so that Browsed waits for the browser this commit
            // starts rather than returning an older page.
            File.Delete(BrowserFolder + "IExplore.exe.out");
            // The target is passed as both PROGDIR and TARGET; the last argument is the path of
            // the assembly that holds MSBinarySetup.
            InstallHost.Main(new[] { "APP=" + app, "VERSION=1.0", "IIS=" + iis, "SITE=1", "VDIR=MSServices", "PROGDIR=" + target,
                "MANUFACTURER=M", "PRODNAME=P", "TARGET=" + target, typeof(MSBinarySetup).Assembly.Location });
        }

        static string NewTarget()
        {
            // Format "N" gives 32 hex digits without hyphens; the trailing separator lets callers
            // append file names directly.
            return Path.Combine(Path.GetTempPath(), "msi-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        static string Browsed()
        {
            string output = BrowserFolder + "IExplore.exe.out";
            // Polls at most 600 times at 100 ms, about one minute; if the file never appears,
            // ReadAllText throws and the test fails.
            for (int i = 0; i < 600 && !File.Exists(output); i++)
                Thread.Sleep(100);
            return File.ReadAllText(output);
        }

        static void WriteTemplates(string web)
        {
            Directory.CreateDirectory(web);
            // index.htm uses three tokens and web.config names all five, so the assertions show
            // which tokens each server type fills.
            File.WriteAllText(Path.Combine(web, "index.htm"), "<a href=\"http://localhost:{Port}/{VDir}/Sample.dl\">{Version}</a>");
            File.WriteAllText(Path.Combine(web, "web.config"), "<configuration><!-- {WebFolder}|{AppFolder}|{Port}|{VDir}|{Version} --></configuration>");
        }

        [Fact]
        public void VsServerTypeFillsTheTokensOfIndexAndWebConfig()
        {
            string target = NewTarget();
            // For the VS type the templates sit under BriteZa/Web inside the target, which is
            // where this test expects them to be filled.
            string web = Path.Combine(target, "BriteZa", "Web");
            WriteTemplates(web);

            Commit(target, "VS");

            // Port 50941 and the MSServices virtual folder replace the tokens; VERSION=1.0 fills
            // {Version} in index.htm.
            Assert.Equal("<a href=\"http://localhost:50941/MSServices/Sample.dl\">1.0</a>", File.ReadAllText(Path.Combine(web, "index.htm")));
            // WebFolder comes out with backslashes after the target ("BriteZa\Web\"), AppFolder is
            // the target itself, and {Version} stays unfilled in web.config.
            Assert.Equal("<configuration><!-- " + target + "BriteZa\\Web\\|" + target + "|50941|MSServices|{Version} --></configuration>",
                File.ReadAllText(Path.Combine(web, "web.config")));
        }

        [Fact]
        public void IisServerTypeFillsTheTargetsFilesAndOpensThePage()
        {
            string target = NewTarget();
            // For IIS the templates sit directly in the target folder.
            WriteTemplates(target);

            Commit(target, "IIS");

            Assert.Equal("<a href=\"http://localhost:80/MSServices/Sample.dl\">1.0</a>", File.ReadAllText(target + "index.htm"));
            // AppFolder is the target plus MANUFACTURER, PRODNAME and VERSION joined with
            // backslashes: "M\P\1.0\".
            Assert.Equal("<configuration><!-- " + target + "|" + target + "M\\P\\1.0\\|80|MSServices|{Version} --></configuration>",
                File.ReadAllText(target + "web.config"));
            // Waits for the browser run to finish so that the .url file is complete.
            Browsed();
            // The trailing newline comes from the script's echo.
            Assert.Equal("http://localhost:80/MSServices/index.htm\n", File.ReadAllText(BrowserFolder + "IExplore.exe.url"));
        }

        [Fact]
        public void UnknownServerTypeStopsBeforeAnyFileIsFilled()
        {
            string target = NewTarget();
            WriteTemplates(target);

            // "Apache" is not a known type, so Main throws with the type named in the message.
            var e = Assert.Throws<ApplicationException>(() => Commit(target, "Apache"));

            Assert.Equal("Unknown Server type Apache", e.Message);
            // The token is still present, so the type is rejected before any template is written.
            Assert.Contains("{Port}", File.ReadAllText(target + "index.htm"));
        }

        [Fact]
        public void CassiniServerTypeServesTheInstalledSiteAndItsServices()
        {
            string target = NewTarget();
            string web = target + "Web/";
            // Walks up from the build folder until the folder that holds BackEnd.slnx, the
            // repository root, is found.
            string root = Bin;
            while (!File.Exists(root + "BackEnd.slnx"))
                root = Path.GetDirectoryName(root.TrimEnd('/')) + "/";
            // The site as shipped, and the assemblies of the sample generator's build (the runtime and all it uses).
            Directory.CreateDirectory(web + "App_Data");
            Directory.CreateDirectory(web + "bin");
            foreach (string file in Directory.GetFiles(root + "002_MSServices/site/App_Data"))
                File.Copy(file, web + "App_Data/" + Path.GetFileName(file));
            File.Copy(root + "002_MSServices/site/index.htm", web + "index.htm");
            File.Copy(root + "002_MSServices/site/web.config", web + "web.config");
            // The sample's assemblies come from the same configuration folder name as this test
            // build, the parent of Bin, under sample/bin/<configuration>/net48.
            foreach (string assembly in Directory.GetFiles(root + "sample/bin/" + new DirectoryInfo(Bin).Parent.Name + "/net48", "*.dll"))
                File.Copy(assembly, web + "bin/" + Path.GetFileName(assembly));
            // The web server is placed beside the site; the Cassini commit is expected to start it
            // from the target.
            File.Copy(Bin + "MS_CassiniWebServer.exe", target + "MS_CassiniWebServer.exe");
            try
            {
                Commit(target, "Cassini");

                string page = File.ReadAllText(web + "index.htm");
                // The browser's output equals the installed index.htm, so the page was served by
                // the started server.
                Assert.Equal(page, Browsed());
                // Only links to port 6905 under MSServices are taken; each is downloaded and the
                // answers are joined for the checks below.
                MatchCollection links = Regex.Matches(page, "href=\"(http://localhost:6905/MSServices/[^\"]+)\"");
                Assert.NotEmpty(links);
                string answers = "";
                using (var client = new WebClient())
                    foreach (Match link in links)
                        answers += client.DownloadString(link.Groups[1].Value);
                Assert.Contains("Help for: Sample", answers);
                Assert.Contains("Green tea", answers);
            }
            finally
            {
                // Each numeric /proc entry is a process; the copied server is found by its
                // executable path, which is unique to this target. It is killed so the folder can
                // be deleted and the port freed for later runs.
                foreach (string process in Directory.GetDirectories("/proc"))
                {
                    int id;
                    if (int.TryParse(Path.GetFileName(process), out id)
                        && ReadCommandLine(process).Contains(target + "MS_CassiniWebServer.exe"))
                        Process.GetProcessById(id).Kill();
                }
                Directory.Delete(target, true);
            }
        }

        static string ReadCommandLine(string process)
        {
            // A process can exit between listing and reading; the resulting IOException, which
            // includes the not-found cases, counts as an empty command line.
            try { return File.ReadAllText(Path.Combine(process, "cmdline")); }
            catch (IOException) { return ""; }
        }
    }
}
