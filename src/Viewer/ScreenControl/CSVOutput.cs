using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Reflection;

namespace Viewer.ScreenControl
{
    /// <summary>
    /// Holds static file helpers for exporting the viewer's logs to CSV.
    /// </summary>
    public class CSVOutput
    {
        /// <summary>
        /// ファイル名と保存ファイル名を切り替えるインデックス(警告ログ)
        /// </summary>
        private const int iWarningIndex = 0;

        /// <summary>
        /// ファイル名と保存ファイル名を切り替えるインデックス(サービス監視ログ)
        /// </summary>
        private const int iServiceIndex = 1;

        /// <summary>
        /// 警告ログ名
        /// </summary>
        private const string CNS_WARNING_LOG = "警告ログ";

        /// <summary>
        /// サービス監視ログ名
        /// </summary>
        private const string CNS_SERVICE_LOG = "サービス監視ログ";

        /// <summary>
        /// 全ログ名
        /// </summary>
        private const string CNS_ALL_LOG = "全ログ";

        /// <summary>
        /// 実行ファイルが存在するフォルダを取得する
        /// </summary>
        /// <returns>実行ファイルが存在するフォルダ</returns>
        public static string GetAppPath()
        {
            // Uses the location of the executing assembly rather than the current directory, so
            // the result does not change when the process's working folder changes.
            return Path.GetDirectoryName(
                Assembly.GetExecutingAssembly().Location);
        }

        /// <summary>
        /// 引数で渡されたファイル表示フォルダの配下の
        /// 引数で渡されたファイル名をすべて取得する
        /// </summary>
        /// <param name="folder">ファイル表示フォルダ</param>
        /// <param name="searchPattern">取得したいCSVファイル名</param>
        /// <param name="files">ファイル名を取得するリスト</param>
        public static void GetAllFiles(string folder, 
            string searchPattern, ref ArrayList files)
        {
            //ファイル表示フォルダの配下の
            //引数で渡されたファイル名をすべて取得する
            string[] subFiles = Directory.GetFiles(folder, searchPattern, SearchOption.AllDirectories);
            // Appends to whatever the caller's list already holds, without clearing it or skipping
            // duplicates.
            files.AddRange(subFiles);
        }
    }
}
