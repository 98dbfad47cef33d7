using System.IO;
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
            saved.AddData("Home", "home.user@gmail.com", "h0me-pass", "");
            saved.SaveEncryptedData();

            AccountData loaded = AccountData.LoadEncryptedData();

            Assert.Equal(2, loaded.Count);
            Assert.Equal(new[] { "Work", "worker@example.com", "w0rk-pass", "example.com" }, loaded[0]);
            Assert.Equal(new[] { "Home", "home.user@gmail.com", "h0me-pass", "" }, loaded[1]);
            string text = File.ReadAllText(Consts.SETTING_FILE_PATH);
            Assert.DoesNotContain("worker@example.com", text);
            Assert.DoesNotContain("w0rk-pass", text);
            Assert.DoesNotContain("h0me-pass", text);
        }
    }
}
