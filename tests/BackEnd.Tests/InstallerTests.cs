using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using System.Reflection;
using PelmeRo;
using Xunit;

namespace BackEnd.Tests
{
    public class InstallerTests
    {
        // Does the installer host's part: parameters into Context, Install, Commit, then Committed raised.
        static void Commit(string target, string iis, string app = "BinarySetup")
        {
            var setup = new MSBinarySetup();
            setup.Context = new InstallContext();
            var p = setup.Context.Parameters;
            p["APP"] = app; p["VERSION"] = "1.0"; p["IIS"] = iis; p["SITE"] = "1"; p["VDIR"] = "MSServices";
            p["PROGDIR"] = target; p["MANUFACTURER"] = "M"; p["PRODNAME"] = "P"; p["TARGET"] = target;
            IDictionary state = new Hashtable();
            setup.Install(state);
            setup.Commit(state);
            typeof(Installer).GetMethod("OnCommitted", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(setup, new object[] { state });
        }

        static string NewTarget()
        {
            return Path.Combine(Path.GetTempPath(), "msi-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        }

        [Fact]
        public void VsServerTypeFillsTheTokensOfIndexAndWebConfig()
        {
            string target = NewTarget();
            string web = Path.Combine(target, "BriteZa", "Web");
            Directory.CreateDirectory(web);
            File.WriteAllText(Path.Combine(web, "index.htm"), "<a href=\"http://localhost:{Port}/{VDir}/Sample.dl\">{Version}</a>");
            File.WriteAllText(Path.Combine(web, "web.config"), "<configuration><!-- {WebFolder}|{AppFolder}|{Port}|{VDir}|{Version} --></configuration>");

            Commit(target, "VS");

            Assert.Equal("<a href=\"http://localhost:50941/MSServices/Sample.dl\">1.0</a>", File.ReadAllText(Path.Combine(web, "index.htm")));
            Assert.Equal("<configuration><!-- " + target + "BriteZa\\Web\\|" + target + "|50941|MSServices|{Version} --></configuration>",
                File.ReadAllText(Path.Combine(web, "web.config")));
        }
    }
}
