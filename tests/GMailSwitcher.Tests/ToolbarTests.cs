using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dalnebex.GMailSwitcher;
using Xunit;

/// <summary>The current toolbar as Internet Explorer hosts it, driven through its menu and dialogs.</summary>
public class ToolbarTests
{
    /// <summary>
    /// Unlike toolbar 1.00, the second fixed item opens a combined edit-and-delete dialog.
    /// </summary>
    private static readonly string[] FixedItems = { "", "アカウントの追加(&A)", "アカウントの編集，削除(&D)", "", "バージョン情報(&V)" };

    /// <summary>A settings file of two accounts, Work with a domain and Home without, as the toolbar saves it.</summary>
    private static PutBackFile TwoAccounts()
    {
        // This is created before SaveEncryptedData writes the file, so disposing it covers the
        // file this method writes.
        PutBackFile file = new PutBackFile(Consts.SETTING_FILE_PATH);
        AccountData account = new AccountData();
        account.AddData("Work", "worker@example.com", "w0rk pass", "example.com");
        account.AddData("Home", "home.user@gmail.com", "h0me", "");
        account.SaveEncryptedData();
        return file;
    }

    private static ToolStripDropDownButton DropDown(GMailSwitcher toolbar)
    {
        // The drop-down is the first item of the toolbar's first child control, a ToolStrip.
        return (ToolStripDropDownButton)((ToolStrip)toolbar.Controls[0]).Items[0];
    }

    private static string[] MenuTexts(GMailSwitcher toolbar)
    {
        return DropDown(toolbar).DropDownItems.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
    }

    private static string[] Accounts(params string[] titles)
    {
        return titles.Concat(FixedItems).ToArray();
    }

    private static void ClickMenu(GMailSwitcher toolbar, string text)
    {
        DropDown(toolbar).DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
    }

    [Fact]
    public void StartListsTheSavedAccountsAboveTheFixedItemsAndPaints()
    {
        using (TwoAccounts())
        {
            GMailSwitcher toolbar = new GMailSwitcher();
            Assert.Equal(Accounts("Work", "Home"), MenuTexts(toolbar));
            Assert.Null(Band.ShowAndPaint(toolbar));
        }
    }

    [Fact]
    public void AddAccountNeedsTitleUserNameAndPasswordAndSavesTheNewAccountLast()
    {
        using (TwoAccounts())
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            // Starting at true means the assertion also fails if the dialog callback never runs.
            bool okWithoutPassword = true;
            Modal.Answer(() => ClickMenu(toolbar, "アカウントの追加(&A)"), dialog =>
            {
                Modal.Find<TextBox>(dialog, "txtTitle").Text = "Club";
                Modal.Find<TextBox>(dialog, "txtName").Text = "club@gmail.com";
                okWithoutPassword = Modal.Find<Button>(dialog, "btnOK").Enabled;
                Modal.Find<TextBox>(dialog, "txtPassword").Text = "c1ub";
                Modal.Click(dialog, DialogResult.OK);
            });
            // This second dialog is cancelled, so "Cancelled" must appear neither in the menu nor
            // in the file.
            Modal.Answer(() => ClickMenu(toolbar, "アカウントの追加(&A)"), dialog =>
            {
                Modal.Find<TextBox>(dialog, "txtTitle").Text = "Cancelled";
                Modal.Click(dialog, DialogResult.Cancel);
            });

            Assert.False(okWithoutPassword);
            Assert.Equal(Accounts("Work", "Home", "Club"), MenuTexts(toolbar));
            AccountData saved = AccountData.LoadEncryptedData();
            Assert.Equal(3, saved.Count);
            // No domain was entered, so the fourth field is saved as an empty string.
            Assert.Equal(new[] { "Club", "club@gmail.com", "c1ub", "" }, saved[2]);
        }
    }

    [Fact]
    public void EditDeleteBoxUpdatesAndDeletesOnDecideAndChangesNothingOnCancel()
    {
        using (TwoAccounts())
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            string[] filled = null;
            Modal.Answer(() => ClickMenu(toolbar, "アカウントの編集，削除(&D)"), dialog =>
            {
                ListBox list = Modal.Find<ListBox>(dialog, "listBoxAccount");
                list.SelectedIndex = 1;
                Modal.Find<Button>(dialog, "btnDelete").PerformClick();
                list.SelectedIndex = 0;
                // The edit dialog's text boxes have different names from those in the add dialog.
                filled = new[] { "textTitle", "textUserName", "textPassword", "textDomain" }
                    .Select(name => Modal.Find<TextBox>(dialog, name).Text).ToArray();
                Modal.Find<TextBox>(dialog, "textTitle").Text = "Office";
                Modal.Find<TextBox>(dialog, "textDomain").Text = "example.org";
                Modal.Find<Button>(dialog, "btnUpdate").PerformClick();
                Modal.Click(dialog, DialogResult.OK);
            });
            // This delete is followed by Cancel, so the assertions below show that nothing from it
            // reached the menu or the file.
            Modal.Answer(() => ClickMenu(toolbar, "アカウントの編集，削除(&D)"), dialog =>
            {
                Modal.Find<ListBox>(dialog, "listBoxAccount").SelectedIndex = 0;
                Modal.Find<Button>(dialog, "btnDelete").PerformClick();
                Modal.Click(dialog, DialogResult.Cancel);
            });

            // Selecting an entry fills all four boxes from the saved record, including the
            // password.
            Assert.Equal(new[] { "Work", "worker@example.com", "w0rk pass", "example.com" }, filled);
            Assert.Equal(Accounts("Office"), MenuTexts(toolbar));
            AccountData saved = AccountData.LoadEncryptedData();
            Assert.Equal(1, saved.Count);
            Assert.Equal(new[] { "Office", "worker@example.com", "w0rk pass", "example.org" }, saved[0]);
        }
    }

    [Fact]
    public void VersionShowsTheVersionBox()
    {
        using (TwoAccounts())
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            Assert.Equal("バージョン情報", Modal.BoxTitle(() => ClickMenu(toolbar, "バージョン情報(&V)")));
        }
    }

    [Fact]
    public void AccountStartsTheInstalledHelperWhichLogsInWithTheDomainOnlyWhenSet()
    {
        // Consts holds backslash paths; they become forward slashes for the file system these
        // tests run on.
        string helper = Consts.PROGRAM_OPEN_GMAIL.Replace('\\', '/');
        string interop = Consts.PROGRAM_INTEROP_DLL.Replace('\\', '/');
        // The built layout lies four folders above the test host's base directory.
        string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out/ProgramFiles");
        string log = Environment.GetEnvironmentVariable("SHDOCVW_LOG");
        using (TwoAccounts())
        using (new PutBackFile(log))
        using (new PutBackFile(helper))
        using (new PutBackFile(interop))
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            // Copies are made only after the PutBackFiles for these paths exist, so the installed
            // files are restored afterwards.
            File.Copy(Path.Combine(built, "OpenGmail.exe"), helper, true);
            File.Copy(Path.Combine(built, "Interop.SHDocVw.dll"), interop, true);

            // Each helper run is a new process, so its first window is always IE#1. Work has a
            // domain and posts to LoginAction2; the space in its password becomes %20.
            Assert.Equal(new[]
            {
                "IE#1 new window",
                "IE#1 Navigate2 https://www.google.com/a/example.com/LoginAction2?service=mail headers=[Content-Type: application/x-www-form-urlencoded] "
                    + "post=[Email=worker%40example.com&Passwd=w0rk%20pass&PersistentCookie=yes&continue=https://mail.google.com/hosted/example.com/]",
                "IE#1 Visible True"
            }, StartHelper(toolbar, "Work", log));
            Assert.Equal(new[]
            {
                "IE#1 new window",
                "IE#1 Navigate2 https://www.google.com/accounts/ServiceLoginAuth?service=mail headers=[Content-Type: application/x-www-form-urlencoded] "
                    + "post=[Email=home.user%40gmail.com&Passwd=h0me&PersistentCookie=yes&continue=https://mail.google.com/mail]",
                "IE#1 Visible True"
            }, StartHelper(toolbar, "Home", log));
        }
    }

    /// <summary>Clicks an account and returns the lines that the helper's browser adds to the log.</summary>
    private static string[] StartHelper(GMailSwitcher toolbar, string title, string log)
    {
        // Counting the existing lines first means only the lines this click adds are returned.
        int before = File.ReadAllLines(log).Length;
        ClickMenu(toolbar, title);
        // Polls up to 200 times at 50 ms, about ten seconds, until the helper's last line,
        // "Visible True", appears.
        for (int wait = 0; wait < 200 && !File.ReadAllLines(log).Skip(before).Any(l => l.EndsWith("Visible True")); wait++)
        {
            Thread.Sleep(50);
        }
        return File.ReadAllLines(log).Skip(before).ToArray();
    }

    [Fact]
    public void AccountShowsTheErrorBoxWhenTheHelperCannotStart()
    {
        // The helper path holds text that is not a program.
        using (TwoAccounts())
        using (new PutBackFile(Consts.PROGRAM_OPEN_GMAIL, "not a program"))
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            // Removing execute permission makes starting the helper fail, which must raise a box
            // titled "エラー" (error).
            Process.Start("chmod", "-x " + Consts.PROGRAM_OPEN_GMAIL.Replace('\\', '/')).WaitForExit();
            Assert.Equal("エラー", Modal.BoxTitle(() => ClickMenu(toolbar, "Home")));
        }
    }

    [Fact]
    public void DropDownClickReloadsTheAccountsFromTheFile()
    {
        using (TwoAccounts())
        using (GMailSwitcher toolbar = new GMailSwitcher())
        {
            // The file changes after the toolbar has loaded it, so only a reload on the drop-down
            // click can show "Only".
            AccountData changed = new AccountData();
            changed.AddData("Only", "only@gmail.com", "0nly", "");
            changed.SaveEncryptedData();

            DropDown(toolbar).PerformClick();

            Assert.Equal(Accounts("Only"), MenuTexts(toolbar));
        }
    }

    [Fact]
    public void OldLinesWithThreeFieldsLoadWithAnEmptyDomain()
    {
        using (TwoAccounts())
        {
            // The second line is Home's; its empty domain leaves it ending in a comma. Trimming
            // that comma gives an old three-field line.
            string[] lines = File.ReadAllLines(Consts.SETTING_FILE_PATH);
            lines[1] = lines[1].TrimEnd(',');
            File.WriteAllLines(Consts.SETTING_FILE_PATH, lines);

            using (GMailSwitcher toolbar = new GMailSwitcher())
            {
                Assert.Equal(Accounts("Work", "Home"), MenuTexts(toolbar));
            }
            Assert.Equal(new[] { "Home", "home.user@gmail.com", "h0me", "" }, AccountData.LoadEncryptedData()[1]);
        }
    }

    [Fact]
    public void QuoteArgumentKeepsEachValueOneArgumentUnderWindowsRules()
    {
        // QuoteArgument is private and static, so it is reached through reflection.
        MethodInfo quote = typeof(GMailSwitcher).GetMethod("QuoteArgument", BindingFlags.NonPublic | BindingFlags.Static);
        Func<string, string> quoted = value => (string)quote.Invoke(null, new object[] { value });

        // Windows argument rules: a backslash is kept single unless quotes follow it. "x\"y"
        // doubles the backslash and escapes the quote. A trailing backslash is doubled before the
        // closing quote. Null gives an empty quoted argument.
        Assert.Equal("\"p w\"", quoted("p w"));
        Assert.Equal(@"""a\b""", quoted(@"a\b"));
        Assert.Equal(@"""x\\\""y""", quoted(@"x\""y"));
        Assert.Equal(@"""dir\\""", quoted(@"dir\"));
        Assert.Equal("\"\"", quoted(null));
    }
}
