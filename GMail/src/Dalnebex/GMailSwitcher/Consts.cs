/*
 * Holds the names and absolute paths the switcher works with: a per-user settings directory and
 * file, the program folder under Program Files, files shipped beside the running executable, and
 * RegAsm.exe. The derived fields are assigned in the static constructor in dependency order, so
 * later paths are built from earlier ones.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;

namespace Dalnebex.GMailSwitcher
{
    /// <summary>
    /// Paths are built once, in the static constructor, when a static readonly field is first read.
    /// </summary>
    internal static class Consts
    {
        internal const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";
        internal const string SETTING_FILENAME_BASE = "gaccount.config";
        internal const string SETTING_DIR_NAME = "G$Mail#Switcher$";
        internal static readonly string SETTING_DIR_PATH;
        internal static readonly string SETTING_FILE_PATH;
        internal const string PROGRAM_DIR_NAME = "GMailSwitcher";
        internal const string COMPANY_NAME = "Dalnebex";

        internal static readonly string SWITCHER_PROGRAM_PATH;
        internal static readonly string PROGRAM_OPEN_GMAIL;
        internal static readonly string PROGRAM_INTEROP_DLL;

        internal static readonly string ORIGINAL_OPEN_GMAIL;
        internal static readonly string ORIGINAL_PROGRAM_INTEROP;
        internal static readonly string ORIGINAL_BANDOBJECT;
        internal static readonly string ORIGINAL_GMAIL;
        internal static readonly string ORIGINAL_IE_INTEROP;
        internal static readonly string OLD_DLL_V1_GMAIL;
        internal static readonly string OLD_DLL_V1B_GMAIL;

        internal static readonly string REGASM_PATH;

        static Consts()
        {
            // Favorites is a per-user folder, so each Windows user gets a separate settings
            // directory. TrimEnd keeps a single separator: a folder path of "C:\Fav\" still gives
            // "C:\Fav\G$Mail#Switcher$".
            SETTING_DIR_PATH = string.Format(@"{0}\{1}",
                                        Environment.GetFolderPath(Environment.SpecialFolder.Favorites).TrimEnd('\\'),
                                        SETTING_DIR_NAME);


            // This must come after SETTING_DIR_PATH is assigned. Read earlier, that field is still
            // null, which concatenates as empty and gives "\gaccount.config".
            SETTING_FILE_PATH = SETTING_DIR_PATH + @"\" + SETTING_FILENAME_BASE;


            // ProgramFiles follows the process bitness, so a 32-bit host resolves to the x86
            // folder on 64-bit Windows.
            SWITCHER_PROGRAM_PATH = string.Format(@"{0}\{1}\{2}",
                                       (Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).Length != 0
                                            ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles)
                                            : Environment.GetEnvironmentVariable("ProgramFiles")).TrimEnd('\\'),
                                       COMPANY_NAME,
                                       PROGRAM_DIR_NAME);

            // Both paths depend on SWITCHER_PROGRAM_PATH being set first. With ProgramFiles
            // "C:\Program Files", this gives "C:\Program
            // Files\Dalnebex\GMailSwitcher\OpenGMail.exe".
            PROGRAM_OPEN_GMAIL = SWITCHER_PROGRAM_PATH + @"\OpenGMail.exe";
            PROGRAM_INTEROP_DLL = SWITCHER_PROGRAM_PATH + @"\Interop.SHDocVw.dll";

            // These resolve against the directory of the running executable, not this assembly.
            ORIGINAL_OPEN_GMAIL = Path.Combine(Application.StartupPath, @"ProgramFiles\OpenGmail.exe");
            ORIGINAL_PROGRAM_INTEROP = Path.Combine(Application.StartupPath, @"ProgramFiles\Interop.SHDocVw.dll");
            // The IE_DLLs folder carries its own Interop.SHDocVw.dll, separate from the
            // ProgramFiles copy, so each set of files can be taken from its own folder.
            ORIGINAL_BANDOBJECT = Path.Combine(Application.StartupPath, @"IE_DLLs\BandObjectsLib.dll");
            ORIGINAL_GMAIL = Path.Combine(Application.StartupPath, @"IE_DLLs\GMailSwitcher.dll");
            ORIGINAL_IE_INTEROP = Path.Combine(Application.StartupPath, @"IE_DLLs\Interop.SHDocVw.dll");
            // These are two more copies of GMailSwitcher.dll. Each sits in its own subfolder under
            // Old_DLLs, so the same file name can exist twice.
            OLD_DLL_V1_GMAIL = Path.Combine(Application.StartupPath, @"Old_DLLs\v1\GMailSwitcher.dll");
            OLD_DLL_V1B_GMAIL = Path.Combine(Application.StartupPath, @"Old_DLLs\v1b\GMailSwitcher.dll");

            // RegAsm comes from the running CLR's directory, so its runtime version and bitness
            // match.
            REGASM_PATH = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), @"RegAsm.exe");
        }
    }
}
