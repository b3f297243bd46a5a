/*
 * InstallHost: a stand-in for the installer host's part (InstallUtil's), because Mono's installutil
 * can't pass parameters to an installer class. Usage:
 *   MONO_IOMAP=all mono InstallHost.exe KEY=VALUE ... <installer assembly>
 * It creates each [RunInstaller(true)] installer of the assembly, puts the KEY=VALUE arguments into
 * Context.Parameters as given, calls Install and Commit, then raises Committed as InstallUtil does.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

public static class InstallHost
{
    public static void Main(string[] args)
    {
        var context = new InstallContext();
        string assemblyPath = null;
        foreach (string arg in args)
        {
            int index = arg.IndexOf('=');
            if (index > 0)
                context.Parameters[arg.Substring(0, index)] = arg.Substring(index + 1);
            else
                assemblyPath = arg;
        }
        MethodInfo onCommitted = typeof(Installer).GetMethod("OnCommitted", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (Type type in Assembly.LoadFrom(assemblyPath).GetTypes())
        {
            var runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (runInstaller == null || !runInstaller.RunInstaller || !typeof(Installer).IsAssignableFrom(type))
                continue;
            var installer = (Installer)Activator.CreateInstance(type);
            installer.Context = context;
            IDictionary state = new Hashtable();
            installer.Install(state);
            installer.Commit(state);
            ((Action<IDictionary>)Delegate.CreateDelegate(typeof(Action<IDictionary>), installer, onCommitted))(state);
        }
    }
}
