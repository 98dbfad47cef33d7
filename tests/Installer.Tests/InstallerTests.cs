/*
 * Drives FormMain by clicking its buttons and answering the confirmation and final boxes through
 * Modal. It checks the result text, the installed files, the HKCR class keys, the Internet
 * Explorer elevation-policy entry, and the DLLs in the GAC folder. The constructor registers every
 * folder and registry key a test may change with PutBack before copying anything in and showing
 * the form; Dispose disposes the form before putting them back.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dalnebex.GMailSwitcher;
using Dalnebex.GMailSwitcher.Installer;
using Microsoft.Win32;
using Xunit;

/// <summary>
/// The installer's window as Program creates it. The installer finds the shipped files beside the
/// running executable, which here is the test host: each test puts the layout built in out/ there,
/// on a machine with nothing installed, and puts everything back afterwards.
/// </summary>
public class InstallerTests : IDisposable
{
    /// <summary>
    /// Installing adds a subkey named by a GUID under this key, and uninstalling removes it.
    /// </summary>
    private const string PolicyKey = @"SOFTWARE\Microsoft\Internet Explorer\Low Rights\ElevationPolicy";
    private static readonly string Gac = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "assembly");
    private static readonly string[] Shipped = { "IE_DLLs", "ProgramFiles", "Old_DLLs" };

    private readonly PutBack putBack = new PutBack();
    private readonly FormMain form = new FormMain();

    public InstallerTests()
    {
        // PutBack returns itself, so the program folder, GAC, HKCR and policy key are all
        // registered before the installer can touch them.
        putBack.Folder(Path.GetDirectoryName(Consts.SWITCHER_PROGRAM_PATH)).Folder(Gac)
            .Key(Registry.ClassesRoot).Key(Registry.LocalMachine.CreateSubKey(PolicyKey));
        string built = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../out");
        foreach (string folder in Shipped)
        {
            putBack.Folder(Path.Combine(Application.StartupPath, folder));
            Copy(Path.Combine(built, folder), Path.Combine(Application.StartupPath, folder));
        }
        form.Show();
    }

    public void Dispose()
    {
        form.Dispose();
        putBack.Dispose();
    }

    private static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string folder in Directory.GetDirectories(from))
        {
            Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }
    }

    /// <summary>Clicks a button, answers Yes to the confirmation and returns the final box's title.</summary>
    private string Confirm(string button)
    {
        string title = null;
        // Two boxes are answered in order: the confirmation gets Yes, then the final box's title
        // is read and the box is closed.
        Modal.Answer(() => ((Button)form.Controls[button]).PerformClick(),
            confirmation => Modal.Click(confirmation, DialogResult.Yes),
            done =>
            {
                title = done.Text;
                done.Close();
            });
        return title;
    }

    private string Result
    {
        get { return form.Controls["textResult"].Text; }
    }

    private static bool KeyExists(RegistryKey root, string name)
    {
        using (RegistryKey key = root.OpenSubKey(name))
        {
            return key != null;
        }
    }

    private static string[] GacFiles()
    {
        // Only file names, sorted, are compared, so version subfolders do not matter; a missing
        // GAC folder counts as empty.
        return Directory.Exists(Gac) ? Directory.GetFiles(Gac, "*.dll", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(f => f).ToArray() : new string[0];
    }

    [Fact]
    public void InstallRegistersCopiesAndPutsTheDllsInTheGac()
    {
        // "終了" means finished.
        Assert.Equal("終了", Confirm("btnInstall"));

        // Six steps each report "完了" (done), and none reports "失敗" (failure).
        Assert.Equal(6, Regex.Matches(Result, "完了").Count);
        Assert.DoesNotContain("失敗", Result);
        Assert.True(File.Exists(Consts.PROGRAM_OPEN_GMAIL));
        Assert.True(File.Exists(Consts.PROGRAM_INTEROP_DLL));
        Assert.True(KeyExists(Registry.ClassesRoot, "Dalnebex.GMailSwitcher.GMailSwitcher"));
        Assert.True(KeyExists(Registry.LocalMachine, PolicyKey + @"\{02c4dd32-4c7d-4f33-800d-739e6137dd5c}"));
        Assert.Equal(new[] { "BandObjectsLib.dll", "GMailSwitcher.dll", "Interop.SHDocVw.dll" }, GacFiles());

        // A helper that cannot be copied fails the install, which rolls back what it did.
        Directory.Delete(Consts.SWITCHER_PROGRAM_PATH, true);
        // An empty file now sits where the program folder was, so copying the helper fails. The
        // error box, the failure line and an empty GAC show the install undone.
        File.WriteAllText(Consts.SWITCHER_PROGRAM_PATH, "");
        Assert.Equal("エラー", Confirm("btnInstall"));
        Assert.Contains("プログラムファイルのコピー失敗", Result);
        Assert.Empty(GacFiles());
    }

    [Fact]
    public void InstallWithAShippedFileMissingStopsAndChangesNothing()
    {
        // With one shipped file removed, the second box has an empty title, and neither the result
        // text nor the system changes.
        File.Delete(Consts.ORIGINAL_GMAIL);

        Assert.Equal("", Confirm("btnInstall"));

        Assert.Equal("", Result);
        Assert.False(Directory.Exists(Consts.SWITCHER_PROGRAM_PATH));
        Assert.False(KeyExists(Registry.ClassesRoot, "BandObjectsLib.BandObject"));
        Assert.Empty(GacFiles());
    }

    [Fact]
    public void UninstallRemovesWhatInstallDidAndThenFindsNothingToRemove()
    {
        Confirm("btnInstall");

        Assert.Equal("終了", Confirm("btnUninstall"));

        // Toolbar 1.00 has the current toolbar's identity (GMailSwitcher 1.0.0.0), so removing the
        // old DLL from the GAC already removed the current one.
        Assert.Equal(new[] { "GMailSwitcher.dll は存在しません．", "Interop.SHDocVw.dll GACからの削除完了．", "BandObjectsLib.dll GACからの削除完了．" },
            Result.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));
        Assert.False(Directory.Exists(Path.GetDirectoryName(Consts.SWITCHER_PROGRAM_PATH)));
        Assert.False(KeyExists(Registry.ClassesRoot, "Dalnebex.GMailSwitcher.GMailSwitcher"));
        Assert.False(KeyExists(Registry.LocalMachine, PolicyKey + @"\{02c4dd32-4c7d-4f33-800d-739e6137dd5c}"));
        Assert.Empty(GacFiles());

        Assert.Equal("終了", Confirm("btnUninstall"));
        // A second uninstall reports "は存在しません" (does not exist) once for each of the three DLLs.
        Assert.Equal(3, Regex.Matches(Result, "は存在しません").Count);
    }

    [Fact]
    public void CloseClosesTheWindowAndEscapeIsClose()
    {
        // Because btnClose is the CancelButton, pressing Escape clicks it.
        Assert.Same(form.Controls["btnClose"], form.CancelButton);

        ((Button)form.Controls["btnClose"]).PerformClick();

        Assert.True(form.IsDisposed);
    }

    [Fact]
    public void RegisterAssemblyFailsOnAnyOutputOnStandardError()
    {
        Assert.False(RegAsm.RegisterAssembly("/no/such/folder/GMailSwitcher.dll"));
        Assert.NotEmpty(RegAsm.ErrorString);
    }
}
