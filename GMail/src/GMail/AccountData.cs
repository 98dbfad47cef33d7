/*
 * Keeps a list of accounts as three parallel string lists (title, user name, password), where
 * position i in each list together forms one account, and saves them to and loads them from a text
 * file. SaveEncryptedData encrypts each user name and password with DES under the fixed key,
 * Base64-encodes the result and writes one "title,user,password" line per account.
 * LoadEncryptedData reverses this, taking the last two comma-separated fields of a line as the
 * encrypted pair. Each add and delete changes all three lists at the same index, which is what
 * lets the indexers and Count treat them as one table.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace GMail
{
    /// <summary>
    /// Chooses which of the three parallel lists the two-argument indexer reads.
    /// </summary>
    public enum AccountDataType
    {
        Title,
        UserName,
        Password
    };

    class AccountData : ICloneable
    {
        /// <summary>
        /// The same key string is used for every field in both directions, so files saved under one
        /// key no longer decrypt to their stored values after it changes.
        /// </summary>
        private const string ENCRYPT_KEY = "ENCRYPT_KEY_PLACEHOLDER";

        /// <summary>
        /// These lists must always have the same length: Count reads only title, and every index is
        /// used across all three.
        /// </summary>
        private List<string> title = new List<string>();
        private List<string> userName = new List<string>();
        private List<string> password = new List<string>();

        /// <summary>
        /// Any type other than Title or UserName reads the password list; an index outside
        /// 0..Count-1 throws from List.
        /// </summary>
        public string this[AccountDataType type, int i]
        {
            get
            {
                switch (type)
                {
                    case AccountDataType.Title:
                        return this.title[i];
                    case AccountDataType.UserName:
                        return this.userName[i];
                    default:
                        return this.password[i];
                }
            }
        }

        /// <summary>
        /// The order (title, user name, password) is relied on by IE_Operator.LoadGMail(string[]),
        /// which reads positions 1 and 2.
        /// </summary>
        public string[] this[int i]
        {
            get
            {
                return new string[] { this.title[i], this.userName[i], this.password[i] };
            }
        }

        /// <summary>
        /// Reads only the title list, which is valid because every mutation keeps the three lists
        /// the same length.
        /// </summary>
        public int Count
        {
            get
            {
                return title.Count;
            }
        }

        /// <summary>
        /// Returns a copy in account order, so a position in it (for example, AccountDeleteBox's
        /// selected index) is a valid argument for DeleteData.
        /// </summary>
        public string[] TitleArray
        {
            get
            {
                return title.ToArray();
            }
        }

        public AccountData() { }

        /// <summary>
        /// Appends at the end, so the new account's index is Count - 1; GMailSwitcher inserts the
        /// menu item at that same position.
        /// </summary>
        public void AddData(string title, string userName, string password)
        {
            this.title.Add(title);
            this.userName.Add(userName);
            this.password.Add(password);
        }

        /// <summary>
        /// Later accounts shift down by one. A negative or too-large index makes the first RemoveAt
        /// throw before any list is changed.
        /// </summary>
        public void DeleteData(int i)
        {
            title.RemoveAt(i);
            userName.RemoveAt(i);
            password.RemoveAt(i);
        }

        #region 暗号化/複合化のための関数

        /// <summary>
        /// 暗号化文字列を取得する
        /// </summary>
        /// <param name="str">平文文字列</param>
        /// <param name="key">キー文字列</param>
        /// <returns>暗号文</returns>
        public static string EncryptString(string str, string key)
        {
            //文字列をByte形式の配列に変換
            byte[] plainBytes = System.Text.Encoding.UTF8.GetBytes(str);

            //暗号アルゴリズムの取得
            //ここではDESアルゴリズムを使用
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // The key and the IV are both built from these bytes, each resized to the 8 bytes DES
            // uses, so DecryptString must derive them the same way.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

            des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
            des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

            //メモリストリームオブジェクトの作成
            MemoryStream mStream = new MemoryStream();

            //暗号化オブジェクトの作成
            ICryptoTransform transform = des.CreateEncryptor();

            //暗号化データを書き込むためのCryptStreamオブジェクトを宣言
            CryptoStream cryStream = new CryptoStream(mStream, transform, CryptoStreamMode.Write);

            //変換したデータを暗号化する
            cryStream.Write(plainBytes, 0, plainBytes.Length);

            // Writes the final padded block; without it, mStream.ToArray() would be missing the
            // last block and decryption would fail.
            cryStream.FlushFinalBlock();

            //暗号化したデータを取得する
            byte[] cryptedBytes = mStream.ToArray();

            //CryptStreamを閉じる
            cryStream.Close();
            //MemoryStreamを閉じる
            mStream.Close();

            //バイナリデータを文字列に変換する
            return System.Convert.ToBase64String(cryptedBytes);
        }

        /// <summary>
        /// 復号化文字列を取得する
        /// </summary>
        /// <param name="str">暗号化文字列</param>
        /// <param name="key">キー文字列</param>
        /// <returns>復号化文字列</returns>
        public static string DecryptString(string str, string key)
        {
            //暗号化アルゴリズム
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();

            // Key and IV must be derived exactly as in EncryptString. Input that is not valid
            // Base64 throws FormatException, and a wrong key or damaged data throws a
            // CryptographicException; LoadEncryptedData catches both for each line.
            byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);

            des.Key = ResizeBytesArray(keyBytes, des.Key.Length);
            des.IV = ResizeBytesArray(keyBytes, des.IV.Length);

            //文字列をByte形式の配列に変換する
            byte[] cryptedBytes = System.Convert.FromBase64String(str);

            //メモリストリームオブジェクトの作成
            MemoryStream mStream = new MemoryStream(cryptedBytes);

            //暗号オブジェクトの作成
            ICryptoTransform transform = des.CreateDecryptor();

            //データを読み込むためのCryptStreamオブジェクトの作成
            CryptoStream cryStream
                = new CryptoStream(mStream, transform, CryptoStreamMode.Read);

            //データを読み込むためのStreamReaderオブジェクトの作成
            StreamReader sReader = new StreamReader(cryStream, System.Text.Encoding.UTF8);

            //読み込んだデータを復号と同時に取得する
            string plainText = sReader.ReadToEnd();
            sReader.Close();
            //CryptStreamを閉じる
            cryStream.Close();

            //MemoryStreamを閉じる
            mStream.Close();

            return plainText;
        }

        /// <summary>
        /// Fits key bytes into exactly newSize bytes. Shorter input is copied to the front and the
        /// rest stays zero. Longer input is folded in with XOR, wrapping around: for 10 bytes into
        /// 8, position 0 gets byte0^byte8, position 1 gets byte1^byte9, and positions 2 to 7 get
        /// bytes 2 to 7.
        /// </summary>
        private static byte[] ResizeBytesArray(byte[] bytes, int newSize)
        {
            byte[] newBytes = new byte[newSize];

            if (bytes.Length <= newSize)
            {
                //拡張するとき
                for (int i = 0; i < bytes.Length; i++)
                {
                    newBytes[i] = bytes[i];
                }
            }
            else
            {
                //圧縮するとき、XORを使用する
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    // The XOR starts from zero, so in the first pass over the array each position
                    // simply takes the input byte.
                    newBytes[j++] ^= bytes[i];
                    // Wraps the write position back to the start once it passes the last slot.
                    if (j >= newBytes.Length)
                    {
                        j = 0;
                    }
                }
            }
            return newBytes;
        }
        #endregion

        /// <summary>
        /// Encrypts everything before opening the file. FileMode.Create truncates any existing
        /// file. Any exception, including a missing directory, is caught and shown only as a
        /// message box, so a failed save can leave the file empty or partly written.
        /// </summary>
        public void SaveEncryptedData(string targetFilePath)
        {
            try
            {
                List<string> encryptedUserName = new List<string>();
                List<string> encryptedPassword = new List<string>();
                userName.ForEach(delegate(string s) { encryptedUserName.Add(EncryptString(s, AccountData.ENCRYPT_KEY)); });
                password.ForEach(delegate(string s) { encryptedPassword.Add(EncryptString(s, AccountData.ENCRYPT_KEY)); });

                using (var fs = new FileStream(targetFilePath, FileMode.Create, FileAccess.Write))
                using (var sw = new StreamWriter(fs))
                    for (int i = 0; i < title.Count; i++)
                    {
                        // Base64 never contains a comma, so only the plain-text title can hold
                        // commas, and the loader splits accordingly.
                        sw.WriteLine(string.Format("{0},{1},{2}",
                            title[i], encryptedUserName[i], encryptedPassword[i]));
                    }
            }
            catch
            {
                MessageBox.Show("Failed to save a setting file", "Error");
            }
        }

        /// <summary>
        /// A missing file yields an empty instance. If reading fails partway through, the accounts
        /// loaded up to that point are still returned.
        /// </summary>
        public static AccountData LoadEncryptedData(string targetPath)
        {
            if (!File.Exists(targetPath))
            {
                return new AccountData();
            }

            AccountData loadedData = new AccountData();
            try
            {
                using (var fs = new FileStream(targetPath, FileMode.Open, FileAccess.Read))
                using (var sr = new StreamReader(fs))
                {
                    string text;
                    while ((text = sr.ReadLine()) != null)
                    {
                        // Example: "a,b,X,Y" splits into 4 fields, giving t = 2, title "a,b", user
                        // X and password Y. A line with fewer than 3 fields indexes past the end
                        // and is skipped by the catch below.
                        string[] splittedText = text.Split(',');
                        // A title may hold commas: the two encrypted fields are the last two.
                        int t = Math.Max(splittedText.Length - 2, 1);
                        string userName, password;
                        try
                        {
                            userName = DecryptString(splittedText[t], AccountData.ENCRYPT_KEY);
                            password = DecryptString(splittedText[t + 1], AccountData.ENCRYPT_KEY);
                        }
                        catch
                        {
                            // A line that cannot be read is skipped; the other accounts still load.
                            continue;
                        }
                        // Adds to all three lists only after both fields decrypt, so a skipped
                        // line never leaves the lists out of step.
                        loadedData.title.Add(string.Join(",", splittedText, 0, t));
                        loadedData.userName.Add(userName);
                        loadedData.password.Add(password);
                    }
                }
                return loadedData;
            }
            catch {
                return loadedData;
            }
        }

        /// <summary>
        /// An explicit interface member, so callers must cast to ICloneable. The new lists are
        /// separate, so adding to or deleting from either instance does not affect the other.
        /// </summary>
        object ICloneable.Clone()
        {
            AccountData clonedAccount = new AccountData();
            this.title.ForEach(delegate(string s) { clonedAccount.title.Add(s); });
            this.userName.ForEach(delegate(string s) { clonedAccount.userName.Add(s); });
            this.password.ForEach(delegate(string s) { clonedAccount.password.Add(s); });
            return clonedAccount;
        }
    }
}
