using System;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>The helper OpenGMail.exe, run through its own Main on the Internet Explorer stand-in.</summary>
public class HelperTests : IDisposable
{
    private const string Header = "headers=[Content-Type: application/x-www-form-urlencoded]";

    private static string[] RunHelper(params string[] args)
    {
        // EntryPoint.Invoke passes the whole string array as Main's single parameter.
        return Browser.Printed(() => Assembly.Load("OpenGmail").EntryPoint.Invoke(null, new object[] { args }));
    }

    /// <summary>The lines without their window numbers, and whether they all name one window.</summary>
    private static string[] OneWindow(string[] lines)
    {
        // Every line must carry the same "IE#n" prefix, meaning one window. The prefix is then
        // dropped because numbers rise across tests.
        Assert.Single(lines.Select(l => l.Split(' ')[0]).Distinct());
        return lines.Select(l => l.Substring(l.IndexOf(' ') + 1)).ToArray();
    }

    public void Dispose()
    {
        Browser.CloseAll();
    }

    [Fact]
    public void FewerThanTwoArgumentsPrintErrorAndOpenNoWindow()
    {
        // With zero or one argument, the helper prints only "Error" and creates no window.
        Assert.Equal(new[] { "Error" }, RunHelper());
        Assert.Equal(new[] { "Error" }, RunHelper("alice@gmail.com"));
    }

    [Fact]
    public void PlainAccountPostsEscapedFieldsToServiceLoginAuthAndShowsTheNewWindow()
    {
        // The helper navigates before showing the window, and escapes & as %26, space as %20 and =
        // as %3D.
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
        // With a domain, the user name is sent unchanged, and continue points at the domain's
        // hosted mailbox.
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
        // A window on example.com's hosted mail is reused for example.com. For "example.co" it is
        // not, so matching is on the whole domain, not a prefix.
        Browser.OpenWindowOn("https://mail.google.com/a/example.com/");

        Assert.DoesNotContain("new window", OneWindow(RunHelper("bob", "secret", "example.com")));
        Assert.Contains("new window", OneWindow(RunHelper("bob", "secret", "example.co")));

        Browser.CloseAll();
        Browser.OpenWindowOn("https://mail.google.com/mail/");
        Assert.DoesNotContain("new window", OneWindow(RunHelper("alice@gmail.com", "secret")));
    }
}
