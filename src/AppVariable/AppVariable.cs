using Viewer.ScreenControl;

namespace AppVariable
{
    /// <summary>
    /// アプリケーション共通の変数を保持するクラスです。
    /// </summary>
    public static class AppVariable
    {
        /// <summary>
        /// アプリケーションのフォルダ(実行ファイルが存在するフォルダ)
        /// </summary>
        public static string AppFilePath = CSVOutput.GetAppPath();
    }
}
