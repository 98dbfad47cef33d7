/*
 * Checks the current toolbar's AccountData round trip at Consts.SETTING_FILE_PATH. Four-field
 * records (title, user name, password, domain) are saved and read back in order. A corrupt first
 * line is dropped, and neither a user name nor a password may appear in the file as plain text.
 */
using System.IO;
using System.Linq;
using Dalnebex.GMailSwitcher;
using Xunit;

public class AccountDataTests
{
    [Fact]
    public void SavedAccountsComeBackInOrderWithNoPlainUserNameOrPassword()
    {
        using (new PutBackFile(Consts.SETTING_FILE_PATH))
        {
            AccountData saved = new AccountData();
            saved.AddData("Work", "worker@example.com", "w0rk-pass", "example.com");
            // An empty domain must come back as an empty string, not be lost.
            saved.AddData("Home", "home.user@gmail.com", "h0me-pass", "");
            saved.AddData("Club, Tuesdays", "club@gmail.com", "c1ub", "");
            saved.SaveEncryptedData();
            // A line that cannot be read drops only itself.
            File.WriteAllLines(Consts.SETTING_FILE_PATH, new[] { "Broken,not base64,x," }.Concat(File.ReadAllLines(Consts.SETTING_FILE_PATH)));

            AccountData loaded = AccountData.LoadEncryptedData();

            // Three, not four: the prepended broken line is skipped rather than failing the whole
            // load.
            Assert.Equal(3, loaded.Count);
            Assert.Equal(new[] { "Work", "worker@example.com", "w0rk-pass", "example.com" }, loaded[0]);
            Assert.Equal(new[] { "Home", "home.user@gmail.com", "h0me-pass", "" }, loaded[1]);
            Assert.Equal(new[] { "Club, Tuesdays", "club@gmail.com", "c1ub", "" }, loaded[2]);
            // The raw text is searched, so any plain copy of the secrets anywhere in the file
            // fails the test.
            string text = File.ReadAllText(Consts.SETTING_FILE_PATH);
            Assert.DoesNotContain("worker@example.com", text);
            Assert.DoesNotContain("w0rk-pass", text);
            Assert.DoesNotContain("h0me-pass", text);
        }
    }
}
