/*
 * IExplore: a stand-in for the web browser (IExplore.exe) that the installer opens on the installed
 * site. Usage: IExplore.exe <url>. It fetches the URL and prints what came back; on an HTTP error
 * it prints the status and the body, and exits with 1.
 */
using System;
using System.IO;
using System.Net;

public static class IExplore
{
    public static int Main(string[] args)
    {
        try
        {
            using (var client = new WebClient())
                Console.Write(client.DownloadString(args[0]));
            return 0;
        }
        catch (WebException e)
        {
            Console.WriteLine(e.Message);
            if (e.Response != null)
                using (var reader = new StreamReader(e.Response.GetResponseStream()))
                    Console.Write(reader.ReadToEnd());
            return 1;
        }
    }
}
