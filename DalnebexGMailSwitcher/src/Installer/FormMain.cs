/*
 * Drives the installer form. The Install button leads to Install, and the Uninstall button runs
 * RemovePermission, UninstallProgramFiles and UninstallDlls in that order. Both install and
 * uninstall first unregister and GAC-remove the current and older assemblies and delete their
 * leftover registry keys, so repeated runs start from the same state. Install then registers three
 * shipped DLLs with RegAsm and the GAC, copies the program files, and writes a registry key. On
 * any failure it undoes the RegAsm and GAC steps that succeeded, tracked in local flags. Progress
 * and errors accumulate in textResult.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Microsoft.Win32;

namespace Dalnebex.GMailSwitcher.Installer
{
    public partial class FormMain : Form
    {
        public FormMain()
        {
            InitializeComponent();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The first two steps catch their own exceptions, so a failure there does not stop the DLL
        /// step that follows.
        /// </summary>
        private void btnUninstall_Click(object sender, EventArgs e)
        {
            //	アンインストール

            //	確認ダイアログ
            if (MessageBox.Show("GMail Switcher のアンインストールを開始します．よろしいですか？", "アンインストール", MessageBoxButtons.YesNo) != DialogResult.Yes)
            {
                // Declining the dialog returns before any file or registry change.
                return;
            }

            //	権限の削除
            RemovePermission();
            //	プログラム本体の削除
            UninstallProgramFiles();
            //	DLLの登録削除
            UninstallDlls();
        }

        /// <summary>
        /// The confirmation shows SWITCHER_PROGRAM_PATH, which is the folder the program files are
        /// copied to.
        /// </summary>
        private void btnInstall_Click(object sender, EventArgs e)
        {
            //	インストール

            //	確認ダイアログ
            if (MessageBox.Show(
                Consts.SWITCHER_PROGRAM_PATH + " に GMail Switcher をインストールします．よろしいですか？", "インストール", MessageBoxButtons.YesNo)
                != DialogResult.Yes)
            {
                return;
            }

            Install();
        }

        /// <summary>
        /// Runs in this order: check the shipped files, clear old state, register and GAC-install
        /// each DLL, copy program files, write the permission key, then report or roll back. A
        /// failing step sets hasErrorOccurred instead of stopping, so every later step still runs.
        /// </summary>
        private void Install()
        {
            // Set by any failed registration, GAC install or copy. It decides between the success
            // message and the rollback branch.
            bool hasErrorOccurred = false;

            // Each flag is set only when its step succeeded, so the rollback undoes just those
            // steps and no others.
            bool isBandObjectGacInstalled = false;
            bool isGMailGacInstalled = false;
            bool isIEInteropGacInstalled = false;
            bool isBandObjectRegistered = false;
            bool isGMailRegistered = false;
            bool isIEInteropRegistered = false;

            //	パス確認
            if (!System.IO.File.Exists(Consts.ORIGINAL_BANDOBJECT)
                || !System.IO.File.Exists(Consts.ORIGINAL_GMAIL)
                || !System.IO.File.Exists(Consts.ORIGINAL_IE_INTEROP)
                || !System.IO.File.Exists(Consts.ORIGINAL_OPEN_GMAIL)
                || !System.IO.File.Exists(Consts.ORIGINAL_PROGRAM_INTEROP))
            {
                // Aborts before clearing textResult or touching the registry or GAC when any of
                // the five shipped files is missing.
                MessageBox.Show("必要ファイルが見つかりません．GMailSwitcher をダウンロードしなおしてください．");
                return;
            }

            textResult.Text = String.Empty;

            // Publish.GacInstall and GacRemove take a file path, so the files at the ORIGINAL_*
            // paths must exist for these calls.
            System.EnterpriseServices.Internal.Publish p = new System.EnterpriseServices.Internal.Publish();
            // Path.Combine of SystemRoot with the relative part gives a path ending in a
            // backslash, for example "C:\Windows\assembly\gac_msil\". The later paths are appended
            // with + and rely on that trailing backslash.
            String gacMsilDir = System.IO.Path.Combine(
                Environment.GetEnvironmentVariable("SystemRoot"), @"assembly\gac_msil\");

            //	旧タイプのアセンブリの登録削除
            RegAsm.UnRegisterAssembly(Consts.OLD_DLL_V1_GMAIL);
            // The older assemblies may not be present, so GAC removal exceptions are ignored. The
            // RegAsm result is also discarded here.
            try
            {
                p.GacRemove(Consts.OLD_DLL_V1_GMAIL);
            }
            catch
            { }

            RegAsm.UnRegisterAssembly(Consts.OLD_DLL_V1B_GMAIL);
            try
            {
                p.GacRemove(Consts.OLD_DLL_V1B_GMAIL);
            }
            catch
            { }

            //	登録の解除
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_GMAIL);
            // The current DLLs are unregistered and GAC-removed before re-registering, so a
            // reinstall over an existing one starts clean. The results are ignored.
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_IE_INTEROP);
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_BANDOBJECT);
            //	GACからの削除
            try
            { p.GacRemove(Consts.ORIGINAL_GMAIL); }
            catch
            { }
            try
            { p.GacRemove(Consts.ORIGINAL_IE_INTEROP); }
            catch
            { }
            try
            { p.GacRemove(Consts.ORIGINAL_BANDOBJECT); }
            catch
            { }

            //	もしGACからの削除が失敗した場合
            try
            {
                //アセンブリファイルが存在すればアセンブリを削除する
                if (System.IO.File.Exists(gacMsilDir + @"GMailSwitcher\1.0.0.0__ffdc4657f9a00288\GMailSwitcher.dll"))
                {
                    // This runs only if GacRemove left the file behind. The file is deleted first,
                    // then its version folder, then its name folder, because Directory.Delete
                    // without recursion needs an empty directory. Any exception, such as another
                    // version still in the name folder, is swallowed.
                    System.IO.File.Delete(gacMsilDir + @"GMailSwitcher\1.0.0.0__ffdc4657f9a00288\GMailSwitcher.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"GMailSwitcher\1.0.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"GMailSwitcher");
                }
            }
            catch
            { }
            try
            {
                //アセンブリファイルが存在すればアセンブリを削除する
                if (System.IO.File.Exists(gacMsilDir + @"Interop.SHDocVw\1.1.0.0__ffdc4657f9a00288\Interop.SHDocVw.dll"))
                {
                    System.IO.File.Delete(gacMsilDir + @"Interop.SHDocVw\1.1.0.0__ffdc4657f9a00288\Interop.SHDocVw.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"Interop.SHDocVw\1.1.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"Interop.SHDocVw");
                }
            }
            catch
            { }
            try
            {
                //アセンブリファイルが存在すればアセンブリを削除する
                if (System.IO.File.Exists(gacMsilDir + @"BandObjectsLib\1.0.0.0__ffdc4657f9a00288\BandObjectsLib.dll"))
                {
                    System.IO.File.Delete(gacMsilDir + @"BandObjectsLib\1.0.0.0__ffdc4657f9a00288\BandObjectsLib.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"BandObjectsLib\1.0.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"BandObjectsLib");
                }
            }
            catch
            { }

            //	レジストリ削除
            DeleteVer1Regs();
            // Removes the ProgID and CLSID keys of both key sets before registering anew.
            DeleteVer2Regs();

            //	BandObjectsLibの登録
            if (isBandObjectRegistered = RegAsm.RegisterAssembly(Consts.ORIGINAL_BANDOBJECT))
            {
                textResult.Text += "BandObjectsLib.dll 登録完了．\r\n\r\n";
            }
            else
            {
                // The assignment inside the if both stores the result for rollback and branches on
                // it. RegAsm reports failure whenever its stderr had text, and that text comes
                // from ErrorString, which the next RegAsm call overwrites, so it is read right
                // here.
                hasErrorOccurred = true;
                textResult.Text += "BandObjectsLib.dll 登録失敗．\r\n";
                textResult.Text += RegAsm.ErrorString + "\r\n\r\n";
            }
            //	BandObjectsLibのGACへの登録
            try
            {
                // GacInstall signals failure by throwing, unlike RegAsm which returns false. The
                // flag line runs only after the call returns normally.
                p.GacInstall(Consts.ORIGINAL_BANDOBJECT);
                textResult.Text += "BandObjectsLib.dll GAC登録完了．\r\n\r\n";
                isBandObjectGacInstalled = true;
            }
            catch (Exception ex)
            {
                hasErrorOccurred = true;
                textResult.Text += "BandObjectsLib.dll GAC登録失敗．\r\n";
                textResult.Text += ex.Message + "\r\n\r\n";
            }

            //	Interop.SHDocVw の登録
            if (isIEInteropRegistered = RegAsm.RegisterAssembly(Consts.ORIGINAL_IE_INTEROP))
            {
                // Each DLL is registered and then GAC-installed before the next one:
                // BandObjectsLib, then Interop.SHDocVw, then GMailSwitcher. A failure here only
                // sets hasErrorOccurred, and the later DLLs are still attempted.
                textResult.Text += "Interop.SHDocVw.dll 登録完了．\r\n\r\n";
            }
            else
            {
                hasErrorOccurred = true;
                textResult.Text += "Interop.SHDocVw.dll 登録失敗．\r\n";
                textResult.Text += RegAsm.ErrorString + "\r\n\r\n";
            }
            //	Interop.SHDocVw のGACへの登録
            try
            {
                p.GacInstall(Consts.ORIGINAL_IE_INTEROP);
                textResult.Text += "Interop.SHDocVw.dll GAC登録完了．\r\n\r\n";
                isIEInteropGacInstalled = true;
            }
            catch (Exception ex)
            {
                hasErrorOccurred = true;
                textResult.Text += "Interop.SHDocVw.dll GAC登録失敗．\r\n";
                textResult.Text += ex.Message + "\r\n\r\n";
            }
            //	GMailSwitcherの登録
            if (isGMailRegistered = RegAsm.RegisterAssembly(Consts.ORIGINAL_GMAIL))
            {
                textResult.Text += "GMailSwitcher.dll 登録完了．\r\n\r\n";
            }
            else
            {
                hasErrorOccurred = true;
                textResult.Text += "GMailSwitcher.dll 登録失敗．\r\n";
                textResult.Text += RegAsm.ErrorString + "\r\n\r\n";
            }
            //	GMailSwitcherのGACへの登録
            try
            {
                p.GacInstall(Consts.ORIGINAL_GMAIL);
                textResult.Text += "GMailSwitcher.dll GAC登録完了．\r\n\r\n";
                isGMailGacInstalled = true;
            }
            catch (Exception ex)
            {
                hasErrorOccurred = true;
                textResult.Text += "GMailSwitcher.dll GAC登録失敗．\r\n";
                textResult.Text += ex.Message + "\r\n\r\n";
            }


            //	プログラムファイルのコピー
            try
            {
                //	作成
                Directory.CreateDirectory(Consts.SWITCHER_PROGRAM_PATH);

                //	コピー
                File.Copy(Consts.ORIGINAL_OPEN_GMAIL, Consts.PROGRAM_OPEN_GMAIL, true);
                // Overwrite is true so a reinstall replaces existing copies. A copy failure is
                // an error and goes to the result box.
                File.Copy(Consts.ORIGINAL_PROGRAM_INTEROP, Consts.PROGRAM_INTEROP_DLL, true);
            }
            catch (Exception ex)
            {
                hasErrorOccurred = true;
                textResult.Text += "プログラムファイルのコピー失敗．\r\n";
                textResult.Text += ex.Message + "\r\n\r\n";
            }

            //	レジストリ権限
            AddPermission();


            // AddPermission swallows its own errors and does not change hasErrorOccurred. Success
            // requires all three registrations, all three GAC installs and the copy to have
            // succeeded.
            if (!hasErrorOccurred)
            {
                MessageBox.Show("インストールが完了しました．", "終了");
            }
            else
            {
                //	失敗した場合はGACから削除
                try
                {
                    // The rollback removes GAC entries first and then unregisters, each guarded by
                    // its flag and wrapped in its own try, so one failure does not skip the rest.
                    // It covers only the GAC and RegAsm steps.
                    if (isBandObjectGacInstalled)
                        p.GacRemove(Consts.ORIGINAL_BANDOBJECT);
                }
                catch
                { }
                try
                {
                    if (isGMailGacInstalled)
                        p.GacRemove(Consts.ORIGINAL_GMAIL);
                }
                catch
                { }
                try
                {
                    if (isIEInteropGacInstalled)
                        p.GacRemove(Consts.ORIGINAL_IE_INTEROP);
                }
                catch
                { }
                try
                {
                    if (isBandObjectRegistered)
                        RegAsm.UnRegisterAssembly(Consts.ORIGINAL_BANDOBJECT);
                }
                catch
                { }
                try
                {
                    if (isGMailRegistered)
                        RegAsm.UnRegisterAssembly(Consts.ORIGINAL_GMAIL);
                }
                catch
                { }
                try
                {
                    if (isIEInteropRegistered)
                        RegAsm.UnRegisterAssembly(Consts.ORIGINAL_IE_INTEROP);
                }
                catch
                { }

                try
                {
                    System.IO.Directory.Delete(Consts.SETTING_DIR_PATH);
                }
                catch
                { }

                MessageBox.Show("インストール時に問題が起きました．\r\n結果出力ボックスに表示された内容を作者に送信していただければ幸いです．", "エラー");
            }
        }

        /// <summary>
        /// RegAsm /u and GacRemove both read the shipped DLL files, so uninstalling requires those
        /// three files to be present. If one is missing, nothing is changed.
        /// </summary>
        private void UninstallDlls()
        {
            String gacMsilDir = System.IO.Path.Combine(
                Environment.GetEnvironmentVariable("SystemRoot"), @"assembly\gac_msil\");
            bool hasErrorOccurred = false;

            if (!File.Exists(Consts.ORIGINAL_GMAIL)
                || !File.Exists(Consts.ORIGINAL_IE_INTEROP)
                || !File.Exists(Consts.ORIGINAL_BANDOBJECT))
            {
                MessageBox.Show("GMailSwitcher.dll, BandObjetsLib.dll, もしくは Interop.SHDocVw.dll が見つかりません．");
                return;
            }

            // The result box is cleared here, after the file check passes. It is not cleared on an
            // early return.
            textResult.Text = String.Empty;

            System.EnterpriseServices.Internal.Publish p = new System.EnterpriseServices.Internal.Publish();

            #region	アンインストール処理

            //	旧タイプのアセンブリの登録削除
            RegAsm.UnRegisterAssembly(Consts.OLD_DLL_V1_GMAIL);
            // The older assemblies are removed the same way as in Install, with their outcome
            // ignored.
            try
            {
                p.GacRemove(Consts.OLD_DLL_V1_GMAIL);
            }
            catch
            { }
            RegAsm.UnRegisterAssembly(Consts.OLD_DLL_V1B_GMAIL);
            try
            {
                p.GacRemove(Consts.OLD_DLL_V1B_GMAIL);
            }
            catch
            { }

            //	登録の解除
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_GMAIL);
            // The unregister results are discarded, so stderr from these calls never reaches the
            // result box or hasErrorOccurred.
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_IE_INTEROP);
            RegAsm.UnRegisterAssembly(Consts.ORIGINAL_BANDOBJECT);
            //	GACから削除
            try
            {
                // GacRemove has three outcomes. If it succeeds, the removal is reported. A
                // TargetInvocationException is taken to mean the assembly is absent and is not an
                // error. Any other exception triggers a manual delete of the file and its folders.
                // Only if that also throws is it an error, and the message shown is the original
                // exception's.
                p.GacRemove(Consts.ORIGINAL_GMAIL);
                textResult.Text += "GMailSwitcher.dll GACからの削除完了．\r\n\r\n";
            }
            catch (System.Reflection.TargetInvocationException)
            {
                textResult.Text += "GMailSwitcher.dll は存在しません．\r\n\r\n";
                //	存在しないアセンブリを削除しようとするとTargetInvocationExceptionが発生する模様．
            }
            catch (Exception ex)
            {
                try
                {
                    //	アセンブリを直接削除
                    System.IO.File.Delete(gacMsilDir + @"GMailSwitcher\1.0.0.0__ffdc4657f9a00288\GMailSwitcher.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"GMailSwitcher\1.0.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"GMailSwitcher");
                    textResult.Text += "GMailSwitcher.dll GACからの削除完了．\r\n\r\n";
                }
                catch
                {
                    hasErrorOccurred = true;
                    textResult.Text += "GMailSwitcher.dll GACからの削除失敗．\r\n";
                    textResult.Text += ex.Message + "\r\n\r\n";
                }
            }
            try
            {
                // Same three-way handling as for GMailSwitcher.dll, using the Interop.SHDocVw
                // version folder path.
                p.GacRemove(Consts.ORIGINAL_IE_INTEROP);
                textResult.Text += "Interop.SHDocVw.dll GACからの削除完了．\r\n\r\n";
            }
            catch (System.Reflection.TargetInvocationException)
            {
                textResult.Text += "Interop.SHDocVw.dll は存在しません．\r\n\r\n";
                //	存在しないアセンブリを削除しようとするとTargetInvocationExceptionが発生する模様．
            }
            catch (Exception ex)
            {
                try
                {
                    //	アセンブリを直接削除
                    System.IO.File.Delete(gacMsilDir + @"Interop.SHDocVw\1.1.0.0__ffdc4657f9a00288\Interop.SHDocVw.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"Interop.SHDocVw\1.1.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"Interop.SHDocVw");
                    textResult.Text += "Interop.SHDocVw.dll GACからの削除完了．\r\n\r\n";
                }
                catch
                {
                    hasErrorOccurred = true;
                    textResult.Text += "Interop.SHDocVw.dll GACからの削除失敗．\r\n";
                    textResult.Text += ex.Message + "\r\n\r\n";
                }
            }
            try
            {
                // Same handling for BandObjectsLib.dll, the last of the three.
                p.GacRemove(Consts.ORIGINAL_BANDOBJECT);
                textResult.Text += "BandObjectsLib.dll GACからの削除完了．\r\n\r\n";
            }
            catch (System.Reflection.TargetInvocationException)
            {
                textResult.Text += "BandObjectsLib.dll は存在しません．\r\n\r\n";
                //	存在しないアセンブリを削除しようとするとTargetInvocationExceptionが発生する模様．
            }
            catch (Exception ex)
            {
                try
                {
                    //	アセンブリを直接削除
                    System.IO.File.Delete(gacMsilDir + @"BandObjectsLib\1.0.0.0__ffdc4657f9a00288\BandObjectsLib.dll");
                    System.IO.Directory.Delete(gacMsilDir + @"BandObjectsLib\1.0.0.0__ffdc4657f9a00288");
                    System.IO.Directory.Delete(gacMsilDir + @"BandObjectsLib");
                    textResult.Text += "BandObjectsLib.dll GACからの削除完了．\r\n\r\n";
                }
                catch
                {
                    hasErrorOccurred = true;
                    textResult.Text += "BandObjectsLib.dll GACからの削除失敗．\r\n";
                    textResult.Text += ex.Message + "\r\n\r\n";
                }
            }

            //	レジストリ削除
            DeleteVer1Regs();
            // The same registry cleanup as in Install, so keys left by either set are removed even
            // when RegAsm /u missed them.
            DeleteVer2Regs();



            #endregion


            // The per-user settings folder under Favorites is not deleted. The success message
            // tells the user where it is.
            if (!hasErrorOccurred)
            {
                MessageBox.Show(
                      "アンインストールが完了しました．"
                    + "\r\nアカウント設定ファイルは各ユーザーのお気に入りフォルダ内の「G$Mail#Switcher$」というフォルダに保存されています（隠しフォルダになっています）．"
                    + "\r\n不要な場合には削除してください．"
                    , "終了");
            }
            else
            {
                MessageBox.Show("アンインストール時に問題が起きました．"
                    + "\r\n結果出力ボックスに表示された内容を作者に送信していただければ幸いです．"
                    , "エラー");
            }
        }

        /// <summary>
        /// Deletes the two copied files, then the install folder, then its parent, the COMPANY_NAME
        /// folder. Directory.Delete is non-recursive, so a folder that still holds other files
        /// throws. The first exception skips the remaining deletes and is ignored.
        /// </summary>
        private void UninstallProgramFiles()
        {
            try
            {
                File.Delete(Consts.PROGRAM_OPEN_GMAIL);
                File.Delete(Consts.PROGRAM_INTEROP_DLL);

                Directory.Delete(Consts.SWITCHER_PROGRAM_PATH);
                Directory.Delete(Path.GetDirectoryName(Consts.SWITCHER_PROGRAM_PATH));
            }
            catch
            { }
        }

        /// <summary>
        /// Creates or opens the HKLM ElevationPolicy subkey and writes AppName, a DWORD Policy
        /// value, and AppPath. Path.GetDirectoryName of PROGRAM_OPEN_GMAIL equals
        /// SWITCHER_PROGRAM_PATH. Writing under HKLM needs administrator rights, and any exception
        /// is discarded.
        /// </summary>
        private void AddPermission()
        {
            try
            {
                using (RegistryKey regKey = Registry.LocalMachine.CreateSubKey(
                    @"SOFTWARE\Microsoft\Internet Explorer\Low Rights\ElevationPolicy\{02c4dd32-4c7d-4f33-800d-739e6137dd5c}"))
                {
                    regKey.SetValue("AppName", @"OpenGMail.exe");
                    regKey.SetValue("AppPath", Path.GetDirectoryName(Consts.PROGRAM_OPEN_GMAIL));
                    regKey.SetValue("Policy", 3u, RegistryValueKind.DWord);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Deletes the key tree that AddPermission writes, so the two key strings must stay
        /// identical. A missing key throws, and that is ignored.
        /// </summary>
        private void RemovePermission()
        {
            try
            {
                Registry.LocalMachine.DeleteSubKeyTree(
                    @"SOFTWARE\Microsoft\Internet Explorer\Low Rights\ElevationPolicy\{02c4dd32-4c7d-4f33-800d-739e6137dd5c}");
            }
            catch
            { }
        }


        /// <summary>
        /// Each key is deleted in its own try, so a missing key does not prevent deleting the rest.
        /// The keys come in pairs of a ProgID and a CLSID under HKEY_CLASSES_ROOT.
        /// </summary>
        private void DeleteVer1Regs()
        {
            try
            { Registry.ClassesRoot.DeleteSubKeyTree("GMail.GMailSwitcher"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{72BB09E3-9713-353E-B649-C378F6644573}"); }
            catch { }

            try
            { Registry.ClassesRoot.DeleteSubKeyTree("GMail.IE_Operator"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{C25F85FB-32B2-3F1A-AD59-89DD77D6153F}"); }
            catch { }

            try
            { Registry.ClassesRoot.DeleteSubKeyTree("GMail.AccountInputBox"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{0307C70F-00E4-3EC3-8AE6-D561594DDA7D}"); }
            catch { }
        }

        /// <summary>
        /// Same paired ProgID and CLSID deletion for the ProgIDs named in the current namespace.
        /// </summary>
        private void DeleteVer2Regs()
        {
            try
            { Registry.ClassesRoot.DeleteSubKeyTree("Dalnebex.GMailSwitcher.AccountData"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{EC3BDE78-1E1A-3459-A4FB-949FDE2731CC}"); }
            catch { }

            try
            { Registry.ClassesRoot.DeleteSubKeyTree("Dalnebex.GMailSwitcher.AccountInputBox"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{CFAF6435-6757-3071-9C34-C328CB2F3E76}"); }
            catch { }

            try
            { Registry.ClassesRoot.DeleteSubKeyTree("Dalnebex.GMailSwitcher.GMailSwitcher"); }
            catch { }
            try
            { Registry.ClassesRoot.DeleteSubKeyTree(@"CLSID\{030CE8DC-8F60-319B-9043-AB2D72E57D99}"); }
            catch { }
        }
    }
}
