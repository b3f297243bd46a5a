/*
 * Runs after the installer commits: it reads the setup parameters into fields, chooses a port and
 * folder layout for the server type, and fills placeholder tokens in the site's index.htm and
 * web.config. The Committed event handler drives the flow: SetProperties must run first, because
 * every later method reads the fields it sets. Unless the server type is VS, the page is then
 * opened in Internet Explorer, after starting the Cassini server first when that type is chosen.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.Threading;
using System.IO;

namespace PelmeRo
{
    /// <summary>
    /// The RunInstaller attribute marks this class as one that installer tooling should create and
    /// run.
    /// </summary>
    [RunInstaller(true)]
    public class MSBinarySetup : System.Configuration.Install.Installer
    {
        /// <summary>
        /// These fields are written only by SetProperties and read by the methods that run after
        /// it.
        /// </summary>
        string app;
        string version;
        string iis;
        string webFolder;
        string site;
        string vDir;
        string programsFolder;
        string manufacturer;
        string productName;
        string port;
        string applicationFolder;

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Committed event fires after every installer in the run has committed, so the file
        /// edits happen only once installation has succeeded.
        /// </summary>
        private void InitializeComponent()
        {
            this.Committed += new InstallEventHandler(this.MSBinarySetup_Committed);
        }

        public MSBinarySetup()
        {
            InitializeComponent();
        }

        public override void Commit(System.Collections.IDictionary savedState)
        {
            base.Commit(savedState);
        }

        private void MSBinarySetup_Committed(object sender, InstallEventArgs e)
        {
            SetProperties();
            // Other APP values skip the file edits and the browser launch.
            if (app == "BinarySetup" || app == "SourceSetup")
            {
                BinaryInstallCommit();
            }
        }
        void SetProperties()
        {
            // Calling ToString on a parameter that was not passed throws NullReferenceException,
            // so all eight of these parameters are required.
            app = Context.Parameters["APP"].ToString();
            version = Context.Parameters["VERSION"].ToString();
            iis = Context.Parameters["IIS"].ToString();
            site = Context.Parameters["SITE"].ToString();
            vDir = Context.Parameters["VDIR"].ToString();
            programsFolder = Context.Parameters["PROGDIR"].ToString();
            manufacturer = Context.Parameters["MANUFACTURER"].ToString();
            productName = Context.Parameters["PRODNAME"].ToString();
            switch (iis)
            {
                case "IIS":
                    port = "80";
                    // Parts are joined with no added separator, so PROGDIR must end in a
                    // backslash; "C:\Apps\", "M", "P" and "1.0" give "C:\Apps\M\P\1.0\".
                    applicationFolder = string.Format("{0}{1}\\{2}\\{3}\\",
                        programsFolder, manufacturer, productName, version);
                    webFolder = Context.Parameters["TARGET"].ToString();
                    break;
                case "Cassini":
                    port = "6905";
                    // TARGET has a folder name appended directly, so it must end in a backslash
                    // here as well.
                    applicationFolder = Context.Parameters["TARGET"].ToString();
                    webFolder = applicationFolder + "Web\\";
                    break;
                case "VS":
                    port = "50941";
                    applicationFolder = Context.Parameters["TARGET"].ToString();
                    webFolder = applicationFolder + "BriteZa\\Web\\";
                    break;
                // Throwing here stops the step before any file is changed.
                default: throw new ApplicationException("Unknown Server type " + iis);
            }
        }

        void StartWebApplication()
        {
            if (iis == "Cassini")
            {
                string path = applicationFolder + "MS_CassiniWebServer.exe";
                // The server gets the web folder without its trailing backslash, the port and the
                // virtual directory.
                Process.Start(path, "\"" + applicationFolder + "Web\" " + port + " /" + vDir);
                // The fixed three-second pause gives the server time to listen before the browser
                // asks for the page.
                Thread.Sleep(3000);
            }
            Process.Start("IExplore.exe", "http://localhost:" + port + "/" + vDir + "/index.htm");
        }
        void WriteLog()
        {
            // Each run replaces this desktop file, which lists every raw parameter and then every
            // derived field.
            string filename = System.Environment.GetFolderPath(
                System.Environment.SpecialFolder.DesktopDirectory) + "\\TestFile.txt";
            using (StreamWriter sw = new StreamWriter(filename, false))
            {
                foreach (System.Collections.DictionaryEntry e in Context.Parameters)
                {
                    sw.WriteLine(string.Format("{0} = {1}", e.Key, e.Value));
                }
                sw.WriteLine("{0}={1}", "app", app);
                sw.WriteLine("{0}={1}", "version", version);
                sw.WriteLine("{0}={1}", "iis", iis);
                sw.WriteLine("{0}={1}", "webFolder", webFolder);
                sw.WriteLine("{0}={1}", "site", site);
                sw.WriteLine("{0}={1}", "vDir", vDir);
                sw.WriteLine("{0}={1}", "programsFolder", programsFolder);
                sw.WriteLine("{0}={1}", "manufacturer", manufacturer);
                sw.WriteLine("{0}={1}", "productName", productName);
                sw.WriteLine("{0}={1}", "port", port);
                sw.WriteLine("{0}={1}", "applicationFolder", applicationFolder);
            }
            Process.Start("Notepad.exe", filename);
        }

        void BinaryInstallCommit()
        {
            string s = ReadFile(webFolder + "index.htm");
            // Every occurrence of each token is replaced, and a token missing from the page is
            // ignored.
            s = s.Replace("{Version}", version).Replace("{VDir}", vDir).Replace("{AppFolder}", applicationFolder).Replace("{WebFolder}", webFolder).Replace("{Port}", port);
            WriteFile(webFolder + "index.htm", s);


            s = ReadFile(webFolder + "web.config");
            s = s.Replace("{WebFolder}", webFolder).Replace("{Port}", port).
                Replace("{VDir}", vDir).Replace("{AppFolder}", applicationFolder)
                .Replace("{WebFolder}", webFolder);
            WriteFile(webFolder + "web.config", s);
            // For VS, no server is started and no browser is opened.
            if (iis != "VS")
                StartWebApplication();
        }

        string ReadFile(string path)
        {
            string output = "";
            // A missing file throws here, which stops the commit step.
            using (StreamReader sr = new StreamReader(path))
            {
                output = sr.ReadToEnd();
            }
            return output;
        }

        void WriteFile(string path, string s)
        {
            // Passing false for append overwrites the file instead of adding to it.
            using (StreamWriter sw = new StreamWriter(path, false))
            {
                sw.Write(s);
            }
        }
    }
}
