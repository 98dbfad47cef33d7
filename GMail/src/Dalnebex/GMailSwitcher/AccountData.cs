/*
 * Keeps a list of accounts (title, user name, password, domain) in four parallel lists and saves
 * them to a settings file of comma-separated lines, reading them back later. SaveEncryptedData
 * encrypts only the user name and password, with DES under a fixed key string, and writes them as
 * Base64. LoadEncryptedData reverses this, so both must use the same key and the same field order.
 * EncryptString and DecryptString share ResizeBytesArray to turn the key string into a DES key and
 * IV of the right size.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace Dalnebex.GMailSwitcher {
    public enum AccountDataType {
        Title,
        UserName,
        Password,
        Domain
    }
    /// <summary>
    /// Entry i of every list belongs to account i, so every change must touch all four lists at the
    /// same index.
    /// </summary>
    public class AccountData : ICloneable 
    {
        private List<string> title = new List<string>();
        private List<string> userName = new List<string>();
        private List<string> password = new List<string>();
        private List<string> domain = new List<string>();

        public string this[AccountDataType type, int i] {
            get {
                // Any type other than the first three, including Domain, falls to the domain list.
                switch(type){
                    case AccountDataType.Title:
                        return this.title[i];
                    case AccountDataType.UserName:
                        return this.userName[i];
                    case AccountDataType.Password:
                        return this.password[i];
                    default:
                        return this.domain[i];
                }
            }
        }
        /// <summary>
        /// Returns one account as {title, userName, password, domain}, in the same order as the
        /// saved line.
        /// </summary>
        public string[] this[int i] {
            get {
                return new string[]
                    { title[i], userName[i], password[i], domain[i]};
            }
        }
        /// <summary>
        /// Title's count stands for all four lists, which stay the same length while AddData and
        /// DeleteData are the only ways to change them.
        /// </summary>
        public int Count {
            get { return this.title.Count; }
        }
        public string[] TitleArray {
            get { return this.title.ToArray(); }
        }

        /// <summary>
        /// アカウント情報を登録する
        /// </summary>
        /// <param name="title">タイトル</param>
        /// <param name="userName">ユーザー名</param>
        /// <param name="password">パスワード</param>
        /// <param name="domain">ドメイン</param>
        public void AddData(string title, string userName, 
            string password, string domain)
        {
            this.title.Add(title);
            this.userName.Add(userName);
            this.password.Add(password);
            this.domain.Add(domain);
        }

        public void DeleteData(int i)
        {
            title.RemoveAt(i);
            userName.RemoveAt(i);
            password.RemoveAt(i);
            domain.RemoveAt(i);
        }


        public static string EncryptString(string str, string key){
            // 文字列をバイト型配列に変換する
            byte[] bytesBuff = Encoding.UTF8.GetBytes(str);
            // DES共有キー暗号化アルゴリズムを使用する
            SymmetricAlgorithm des = new DESCryptoServiceProvider();

            // パスワードから共有キーと初期化ベクタを作成
            byte[] bytesKey = Encoding.UTF8.GetBytes(key);
            // The key and the IV are both cut from the same key bytes, so DecryptString must
            // derive them in the same way to get the text back.
            des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
            des.IV = ResizeBytesArray(bytesKey, des.IV.Length);
            //暗号化されたデータの書き出し先となるストリーム
            MemoryStream encStream = new MemoryStream();
            // DES暗号化オブジェクトの作成
            ICryptoTransform encryptor = des.CreateEncryptor();
            //暗号化ストリームの作成
            CryptoStream cryptStream = new CryptoStream(encStream, 
                encryptor, CryptoStreamMode.Write);
            // 暗号化されたデータを書き出す
            cryptStream.Write(bytesBuff, 0, bytesBuff.Length);
            // Writes the last padded block; without it the final bytes would not reach encStream
            // before ToArray.
            cryptStream.FlushFinalBlock();
            // 暗号化されたデータを取得、BASE64文字列に変換
            byte[] encBuff = encStream.ToArray();
            cryptStream.Close();
            encStream.Close();

            // The Base64 text holds no commas, so it can sit in a comma-separated line.
            return Convert.ToBase64String(encBuff);
        }

        /// <summary>
        /// Throws if the input is not valid Base64 or does not decrypt under the given key;
        /// LoadEncryptedData catches this.
        /// </summary>
        public static string DecryptString(string str, string key){
            // DES暗号化アルゴリズムを使用
            SymmetricAlgorithm des = new DESCryptoServiceProvider();
            // 暗号化キーと初期化ベクタは暗号化時と同じものでなければならない
            byte[] bytesKey = Encoding.UTF8.GetBytes(key);
            des.Key = ResizeBytesArray(bytesKey, des.Key.Length);
            des.IV = ResizeBytesArray(bytesKey, des.IV.Length);

            // 暗号化された文字列を解読するストリーム
            byte[] decBuff = Convert.FromBase64String(str);
            MemoryStream encStream = new MemoryStream(decBuff);
            // 復号オブジェクトの作成
            ICryptoTransform decryptor = des.CreateDecryptor();
            // 暗号ストリームの作成
            CryptoStream cryptStream = new CryptoStream(encStream, 
                decryptor, CryptoStreamMode.Read);
            // 復号処理
            StreamReader sr = new StreamReader(cryptStream, Encoding.UTF8);
            string output = sr.ReadToEnd();

            sr.Close(); cryptStream.Close(); encStream.Close();

            return output;
        }

        /// <summary>
        /// Fits the key bytes to the size DES asks for. Shorter input is padded with zero bytes.
        /// Longer input is folded in with XOR. For example, 10 bytes into 8 give newBytes[0]=b0^b8,
        /// newBytes[1]=b1^b9, and newBytes[2..7]=b2..b7.
        /// </summary>
        static byte[] ResizeBytesArray(byte[] bytes, int newSize) {
            byte[] newBytes = new byte[newSize];
            if (bytes.Length <= newSize) {
                // 新しい配列のほうが大きいとき
                for (int i = 0; i < bytes.Length; i++) {
                    newBytes[i] = bytes[i];
                }   
            } else {
                // 新しい配列のほうが小さいとき
                // 余ったバイト配列の各要素を足しこんでいく形で
                // 新しい配列を作る
                for (int i = 0, j = 0; i < bytes.Length; i++) {
                    // The new array starts at zero, so the first pass copies bytes and later
                    // passes XOR onto them.
                    newBytes[j++] ^= bytes[i];
                    if (j >= newBytes.Length) j = 0;
                }
            }
            return newBytes;
        }

        /// <summary>
        /// Any failure, from encrypting through writing the file, is shown in a message box instead
        /// of being thrown to the caller.
        /// </summary>
        public void SaveEncryptedData() {
            try {
                List<string> encryptedUserName = new List<string>();
                List<string> encryptedPassword = new List<string>();
                userName.ForEach(delegate(string s) {
                    encryptedUserName.Add(EncryptString(s, "ENCRYPTION_KEY_PLACEHOLDER"));
                });
                password.ForEach(delegate(string s) {
                    encryptedPassword.Add(EncryptString(s, "ENCRYPTION_KEY_PLACEHOLDER"));
                });
                string[] lines = new string[title.Count];
                for (int i=0; i<title.Count; i++){
                    // Title and domain are written as plain text; only the two middle fields are
                    // encrypted.
                    lines[i] = string.Format("{0},{1},{2},{3}", title[i],
                        encryptedUserName[i], encryptedPassword[i], domain[i]);
                }

                // The hidden attribute is set again on every save, whether or not the directory
                // already existed.
                if (!Directory.Exists(Consts.SETTING_DIR_PATH))
                    Directory.CreateDirectory(Consts.SETTING_DIR_PATH);
                // ディレクトリ属性を隠しフォルダにしておく
                File.SetAttributes(Consts.SETTING_DIR_PATH, FileAttributes.Hidden);
                File.WriteAllLines(Consts.SETTING_FILE_PATH, lines);
            } catch (Exception ex) {
                MessageBox.Show("アカウント情報設定ファイルの保存に失敗しました．\r\n" + 
                    ex.Message, "エラー");
            }
        }

        /// <summary>
        /// A missing or unreadable file gives an empty AccountData instead of an error.
        /// </summary>
        public static AccountData LoadEncryptedData() {
            try {
                AccountData accounts = new AccountData();
                using (FileStream fs = new FileStream(Consts.SETTING_FILE_PATH,
                    FileMode.Open, FileAccess.Read)) {
                    using (StreamReader sr = new StreamReader(fs)){
                        string line = null;
                        while((line = sr.ReadLine()) != null){
                            // An empty line ends reading, so any lines after it are ignored.
                            if (line == string.Empty) { break; }
                            string[] tokens = line.Split(',');
                            // A title may hold commas: the fields after it are counted from the end.
                            int t = Math.Max(tokens.Length - 3, 1);
                            string userName, password;
                            try {
                                // A line with a single token fails here with an index error and is
                                // skipped like any other unreadable line.
                                userName = DecryptString(tokens[t], "ENCRYPTION_KEY_PLACEHOLDER");
                                password = DecryptString(tokens[t + 1], "ENCRYPTION_KEY_PLACEHOLDER");
                            } catch {
                                // A line that cannot be read is skipped; the other accounts still load.
                                continue;
                            }
                            // Joins the first t tokens, putting back the commas that Split removed
                            // from the title.
                            accounts.title.Add(string.Join(",", tokens, 0, t));
                            accounts.userName.Add(userName);
                            accounts.password.Add(password);
                            try{
                                // For a three-field line, t+2 is past the end, so the catch stores
                                // an empty domain.
                                accounts.domain.Add(tokens[t + 2]);
                            } catch {
                                // 古いデータファイルには
                                // ドメイン情報が存在しないためエラーが発生する
                                // この場合はドメインに空文字を指定しておいて問題はない
                                accounts.domain.Add(string.Empty);
                            }
                        }
                    }
                }
                return accounts;
            } catch {
                return new AccountData();
            }
        }

        #region ICloneable メンバ

        /// <summary>
        /// This is an explicit interface member, so callers must cast to ICloneable. The new lists
        /// hold the same immutable strings, so changes to one list set do not reach the other.
        /// </summary>
        object ICloneable.Clone() {
            AccountData clonedAccount = new AccountData();
            title.ForEach(delegate(string s) {
                clonedAccount.title.Add(s);
            });
            userName.ForEach(delegate(string s) {
                clonedAccount.userName.Add(s);
            });
            password.ForEach(delegate(string s) {
                clonedAccount.password.Add(s);
            });
            domain.ForEach(delegate(string s) {
                clonedAccount.domain.Add(s);
            });
            return clonedAccount;
        }
        #endregion
    }
}
