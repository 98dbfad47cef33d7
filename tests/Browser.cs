using System;
using System.IO;
using System.Linq;
using SHDocVw;

/// <summary>The Internet Explorer stand-in as the tests see it: what it prints, and its open windows.</summary>
public static class Browser
{
    /// <summary>Runs an action and returns the stand-in's lines, each "IE#n what".</summary>
    public static string[] Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
    }

    public static void OpenWindowOn(string url)
    {
        InternetExplorerClass window = new InternetExplorerClass();
        object target = url, none = null;
        window.Navigate2(ref target, ref none, ref none, ref none, ref none);
    }

    public static void CloseAll()
    {
        foreach (IWebBrowser2 window in new ShellWindowsClass())
        {
            window.Quit();
        }
    }
}
