/*
 * Lists the option keys and maps each to its storage name, which is just the member name. LOG_SPAN
 * is read from a registry value called "LOG_SPAN", so renaming a member changes where it is
 * stored.
 */
namespace Viewer.Option
{
    //--------------------------------------------------
    /**
     * @enum eOPTION_KEY
     * @brief オプションのキー
     */
    //--------------------------------------------------
    public enum eOPTION_KEY
    {
        //ログ期間
        LOG_SPAN,
        //ログ対象
        LOG_TARGET
    }

    //--------------------------------------------------
    /**
     * @class eOPTION_KEYExtension
     * @brief オプションのキーの拡張メソッド
     */
    //--------------------------------------------------
    public static class eOPTION_KEYExtension
    {
        //保存先の名前(レジストリの値名)
        public static string ToAliasName(this eOPTION_KEY key)
        {
            return key.ToString();
        }
    }
}
