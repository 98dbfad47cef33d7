using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SHDocVw;
using Xunit;

/// <summary>The helper OpenGMail.exe, run through its own Main on the Internet Explorer stand-in.</summary>
public class HelperTests : IDisposable
{
    private const string Header = "headers=[Content-Type: application/x-www-form-urlencoded]";

    /// <summary>Runs the helper and returns what the stand-in printed, each line as "IE#n what".</summary>
    private static string[] RunHelper(params string[] args)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Assembly.Load("OpenGmail").EntryPoint.Invoke(null, new object[] { args });
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')).ToArray();
    }

    /// <summary>The lines without their window numbers, and whether they all name one window.</summary>
    private static string[] OneWindow(string[] lines)
    {
        Assert.Single(lines.Select(l => l.Split(' ')[0]).Distinct());
        return lines.Select(l => l.Substring(l.IndexOf(' ') + 1)).ToArray();
    }

    private static string OpenWindowOn(string url)
    {
        InternetExplorerClass window = new InternetExplorerClass();
        object target = url, none = null;
        window.Navigate2(ref target, ref none, ref none, ref none, ref none);
        return window.LocationURL;
    }

    public void Dispose()
    {
        foreach (IWebBrowser2 window in new ShellWindowsClass())
        {
            window.Quit();
        }
    }

    [Fact]
    public void FewerThanTwoArgumentsPrintErrorAndOpenNoWindow()
    {
        Assert.Equal(new[] { "Error" }, RunHelper());
        Assert.Equal(new[] { "Error" }, RunHelper("alice@gmail.com"));
    }

    [Fact]
    public void PlainAccountPostsEscapedFieldsToServiceLoginAuthAndShowsTheNewWindow()
    {
        Assert.Equal(new[]
        {
            "new window",
            "Navigate2 https://www.google.com/accounts/ServiceLoginAuth?service=mail " + Header
                + " post=[Email=alice%40gmail.com&Passwd=p%26ss%20w%3Drd&PersistentCookie=yes&continue=https://mail.google.com/mail]",
            "Visible True"
        }, OneWindow(RunHelper("alice@gmail.com", "p&ss w=rd")));
    }

    [Fact]
    public void DomainAccountPostsToTheDomainsLoginAction2()
    {
        Assert.Equal(new[]
        {
            "new window",
            "Navigate2 https://www.google.com/a/example.com/LoginAction2?service=mail " + Header
                + " post=[Email=bob&Passwd=secret&PersistentCookie=yes&continue=https://mail.google.com/hosted/example.com/]",
            "Visible True"
        }, OneWindow(RunHelper("bob", "secret", "example.com")));
    }

    [Fact]
    public void AnOpenWindowIsReusedOnlyForItsOwnDomainOrForPlainGmail()
    {
        OpenWindowOn("https://mail.google.com/a/example.com/");

        Assert.DoesNotContain("new window", OneWindow(RunHelper("bob", "secret", "example.com")));
        Assert.Contains("new window", OneWindow(RunHelper("bob", "secret", "example.co")));

        Dispose();
        OpenWindowOn("https://mail.google.com/mail/");
        Assert.DoesNotContain("new window", OneWindow(RunHelper("alice@gmail.com", "secret")));
    }
}
