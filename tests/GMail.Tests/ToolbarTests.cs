/*
 * Drives toolbar 1.00 (namespace GMail) the way a user would, through a drop-down menu found as
 * the first item of the toolbar's first ToolStrip. Each test starts from a settings file of two
 * three-field accounts (title, user name, password), answers any dialog through Modal, and checks
 * both the menu texts and what AccountData reads back from the file. Dispose disposes the toolbar,
 * then the PutBackFile on the settings file, then quits every browser window a test left open.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GMail;
using SHDocVw;
using Xunit;

/// <summary>Toolbar 1.00 as Internet Explorer hosts it, driven through its menu and dialogs.</summary>
public class ToolbarTests : IDisposable
{
    /// <summary>
    /// The toolbar reads this same path, which is why the constructor writes the file before
    /// creating the toolbar.
    /// </summary>
    private static readonly string SettingFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "Dalnebex", "GMailSwitcher", "setting.config");
    /// <summary>
    /// These items follow the account titles in order: an item with empty text, add account, delete
    /// account, another empty item, and version information.
    /// </summary>
    private static readonly string[] FixedItems = { "", "アカウントの追加(&A)", "アカウントの削除(&D)", "", "バージョン情報(&V)" };

    /// <summary>
    /// As a field initializer, this runs before the constructor body writes the settings file.
    /// </summary>
    private readonly PutBackFile settings = new PutBackFile(SettingFile);
    private readonly GMailSwitcher toolbar;

    /// <summary>Starts the toolbar on a settings file of two accounts, written as the toolbar writes it.</summary>
    public ToolbarTests()
    {
        AccountData account = new AccountData();
        // The & in this password is checked later: in the login post it must come out as %26.
        account.AddData("Work", "worker@example.com", "w0rk&pass");
        account.AddData("Home", "home.user@gmail.com", "h0me");
        account.SaveEncryptedData(SettingFile);
        toolbar = new GMailSwitcher();
    }

    public void Dispose()
    {
        toolbar.Dispose();
        settings.Dispose();
        Browser.CloseAll();
    }

    private ToolStripItemCollection Menu
    {
        // The same path is taken on every access, so the menu is read fresh after each dialog
        // rebuilds it.
        get { return ((ToolStripDropDownButton)((ToolStrip)toolbar.Controls[0]).Items[0]).DropDownItems; }
    }

    private string[] MenuTexts()
    {
        return Menu.Cast<ToolStripItem>().Select(i => i.Text).ToArray();
    }

    private void ClickMenu(string text)
    {
        Menu.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
    }

    [Fact]
    public void StartListsTheSavedAccountsAndPaints()
    {
        Assert.Equal(new[] { "Work", "Home" }.Concat(FixedItems), MenuTexts());
        Assert.Null(Band.ShowAndPaint(toolbar));

        // Prepending a line that is not base64 checks that loading skips it and still returns both
        // saved titles in order.
        File.WriteAllLines(SettingFile, new[] { "Broken,not base64,x" }.Concat(File.ReadAllLines(SettingFile)));
        Assert.Equal(new[] { "Work", "Home" }, AccountData.LoadEncryptedData(SettingFile).TitleArray);
    }

    [Fact]
    public void AddNeedsAllThreeFieldsAndSavesTheAccountLast()
    {
        bool okWithoutTitle = true;
        // Modal.Answer runs the click and hands the dialog that opens to the callback.
        Modal.Answer(() => ClickMenu("アカウントの追加(&A)"), dialog =>
        {
            Modal.Find<TextBox>(dialog, "txtName").Text = "club@gmail.com";
            Modal.Find<TextBox>(dialog, "txtPassword").Text = "c1ub";
            // The OK button is read before the title is typed, so it must still be disabled while
            // the title is empty.
            okWithoutTitle = Modal.Find<Button>(dialog, "btnOK").Enabled;
            Modal.Find<TextBox>(dialog, "txtTitle").Text = "Club, Tuesdays";
            Modal.Click(dialog, DialogResult.OK);
        });

        Assert.False(okWithoutTitle);
        Assert.Equal(new[] { "Work", "Home", "Club, Tuesdays" }.Concat(FixedItems), MenuTexts());
        // Index 2 confirms the account is appended last, and that a title containing a comma
        // survives the round trip.
        Assert.Equal(new[] { "Club, Tuesdays", "club@gmail.com", "c1ub" }, AccountData.LoadEncryptedData(SettingFile)[2]);
    }

    [Fact]
    public void DeleteIsEnabledOnlyOnceAnEntryIsPickedAndSavesWithoutIt()
    {
        bool deleteBeforePick = true;
        Modal.Answer(() => ClickMenu("アカウントの削除(&D)"), dialog =>
        {
            deleteBeforePick = Modal.Find<Button>(dialog, "btnOK").Enabled;
            // Index 0 is Work, so only Home should remain afterwards.
            Modal.Find<ListBox>(dialog, "listBoxAccount").SelectedIndex = 0;
            Modal.Click(dialog, DialogResult.OK);
        });

        Assert.False(deleteBeforePick);
        Assert.Equal(new[] { "Home" }.Concat(FixedItems), MenuTexts());
        AccountData saved = AccountData.LoadEncryptedData(SettingFile);
        Assert.Equal(1, saved.Count);
        Assert.Equal(new[] { "Home", "home.user@gmail.com", "h0me" }, saved[0]);
    }

    [Fact]
    public void AccountClosesGmailWindowsPostsTheLoginAndReturnsOnceLoaded()
    {
        // An already open Gmail window must be quit before the new login opens.
        Browser.OpenWindowOn("https://mail.google.com/mail/");

        // The "IE#n" prefix is cut off because the stub's window counter is static and keeps
        // rising across tests.
        string[] lines = Browser.Printed(() => ClickMenu("Work")).Select(l => l.Split(new[] { ' ' }, 2)[1]).ToArray();
        // Toolbar 1.00 sets Visible before calling Navigate2, and escapes @ as %40 and & as %26 in
        // the posted fields.
        Assert.Equal(new[]
        {
            "Quit https://mail.google.com/mail/",
            "new window",
            "Visible True",
            "Navigate2 https://www.google.com/accounts/ServiceLoginAuth?service=mail headers=[Content-Type: application/x-www-form-urlencoded]"
                + " post=[Email=worker%40example.com&Passwd=w0rk%26pass&PersistentCookie=yes&continue=https://mail.google.com/mail]"
        }, lines);
        // The quit window is gone, leaving one. COMPLETE shows the click only returned after the
        // stub's 300 ms load ended.
        IWebBrowser2 opened = new ShellWindowsClass().Cast<IWebBrowser2>().Single();
        Assert.Equal(tagREADYSTATE.READYSTATE_COMPLETE, opened.ReadyState);
    }
}
