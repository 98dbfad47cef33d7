/*
 * Runs RegAsm.exe as a hidden child process to register or unregister one assembly and waits for
 * it to exit. Each call overwrites the shared ErrorString and OutputString with that run's
 * captured streams. Success is decided only by whether stderr was empty.
 */
using System.Diagnostics;

namespace Dalnebex.GMailSwitcher.Installer
{
    static class RegAsm
    {
        internal static string ErrorString { get; set; }
        internal static string OutputString { get; set; }

        internal static bool RegisterAssembly(string assemblyPath)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = Consts.REGASM_PATH;
            // The path is wrapped in quotes so one with spaces reaches RegAsm as a single
            // argument.
            info.Arguments = string.Format("\"{0}\"", assemblyPath);

            info.CreateNoWindow = true;
            // Stream redirection requires UseShellExecute to be false. CreateNoWindow keeps the
            // console hidden.
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.RedirectStandardOutput = true;

            Process p = Process.Start(info);
            // Each ReadToEnd blocks until RegAsm closes that stream. The captured text stays
            // available to callers through the static properties.
            ErrorString = p.StandardError.ReadToEnd();
            OutputString = p.StandardOutput.ReadToEnd();

            p.WaitForExit();
            p.Close();

            // Success is decided by an empty or null stderr alone, and the process exit code is
            // not read.
            if (ErrorString == null || ErrorString.Length == 0)
                return true;
            else
                return false;
        }

        internal static bool UnRegisterAssembly(string assemblyPath)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            info.FileName = Consts.REGASM_PATH;
            // The /u switch makes RegAsm unregister. Everything else matches RegisterAssembly,
            // including the shared properties and how success is decided.
            info.Arguments = string.Format("/u \"{0}\"", assemblyPath);

            info.CreateNoWindow = true;
            info.UseShellExecute = false;
            info.RedirectStandardError = true;
            info.RedirectStandardOutput = true;

            Process p = Process.Start(info);
            ErrorString = p.StandardError.ReadToEnd();
            OutputString = p.StandardOutput.ReadToEnd();

            p.WaitForExit();
            p.Close();

            if (ErrorString == null || ErrorString.Length == 0)
                return true;
            else
                return false;
        }

    }
}
