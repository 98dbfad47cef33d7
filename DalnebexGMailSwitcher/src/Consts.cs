/*
 * Holds the fixed names and derived paths that the installer shares: the per-user settings
 * location, the install folder, the files shipped beside the running executable, and the RegAsm
 * tool. The static readonly fields are computed once, when Consts is first touched, so folder
 * lookups reflect the user and process at that moment.
 */
using System;
using System.IO;

namespace Dalnebex.GMailSwitcher
{
    static class Consts
    {
        internal const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";
        internal const string SETTING_FILENAME_BASE = "gaccount.config";
        internal const string SETTING_DIR_NAME = "G$Mail#Switcher$";
        internal const string PROGRAM_DIR_NAME = "GMailSwitcher";

        internal const string COMPANY_NAME = "Dalnebex";

        /// <summary>
        /// The settings directory sits under the current user's Favorites folder. TrimEnd removes
        /// any trailing backslash so the join produces exactly one separator between the folder and
        /// SETTING_DIR_NAME.
        /// </summary>
        internal static readonly string SETTING_DIR_PATH = String.Format("{0}\\{1}", Environment.GetFolderPath(Environment.SpecialFolder.Favorites).TrimEnd('\\'), SETTING_DIR_NAME);
        internal static readonly string SETTING_FILE_PATH = SETTING_DIR_PATH + "\\" + SETTING_FILENAME_BASE;
        /// <summary>
        /// The install root is the ProgramFiles special folder, or the ProgramFiles environment
        /// variable when GetFolderPath returns an empty string. COMPANY_NAME and PROGRAM_DIR_NAME
        /// are appended as two levels, and UninstallProgramFiles removes both.
        /// </summary>
        internal static readonly string SWITCHER_PROGRAM_PATH = String.Format("{0}\\{1}\\{2}", (Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).Length != 0 ? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) : Environment.GetEnvironmentVariable("ProgramFiles")).TrimEnd('\\'), COMPANY_NAME, PROGRAM_DIR_NAME);
        internal static readonly string PROGRAM_OPEN_GMAIL = SWITCHER_PROGRAM_PATH + "\\OpenGMail.exe";
        internal static readonly string PROGRAM_INTEROP_DLL = SWITCHER_PROGRAM_PATH + "\\Interop.SHDocVw.dll";

        /// <summary>
        /// ORIGINAL_* paths point at files in subfolders next to the installer executable. Install
        /// refuses to start unless all five exist.
        /// </summary>
        internal static readonly string ORIGINAL_OPEN_GMAIL = Path.Combine(System.Windows.Forms.Application.StartupPath, "ProgramFiles\\OpenGmail.exe");
        internal static readonly string ORIGINAL_PROGRAM_INTEROP = Path.Combine(System.Windows.Forms.Application.StartupPath, "ProgramFiles\\Interop.SHDocVw.dll");
        internal static readonly string ORIGINAL_BANDOBJECT = Path.Combine(System.Windows.Forms.Application.StartupPath, "IE_DLLs\\BandObjectsLib.dll");
        internal static readonly string ORIGINAL_GMAIL = Path.Combine(System.Windows.Forms.Application.StartupPath, "IE_DLLs\\GMailSwitcher.dll");
        internal static readonly string ORIGINAL_IE_INTEROP = Path.Combine(System.Windows.Forms.Application.StartupPath, "IE_DLLs\\Interop.SHDocVw.dll");

        /// <summary>
        /// The two OLD_DLL_* paths are only passed to unregistering and GAC removal. Nothing copies
        /// or registers them.
        /// </summary>
        internal static readonly string OLD_DLL_V1_GMAIL = Path.Combine(System.Windows.Forms.Application.StartupPath, "Old_DLLs\\v1\\GMailSwitcher.dll");
        internal static readonly string OLD_DLL_V1B_GMAIL = Path.Combine(System.Windows.Forms.Application.StartupPath, "Old_DLLs\\v1b\\GMailSwitcher.dll");
        /// <summary>
        /// RegAsm.exe is taken from the directory of the runtime this installer runs on.
        /// </summary>
        internal static readonly string REGASM_PATH = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "RegAsm.exe");
    }
}
