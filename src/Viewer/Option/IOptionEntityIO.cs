namespace Viewer.Option
{
    //読込デリゲータ
    public delegate bool IOptionEntityIOReader(string tag, out string value);

    //出力デリゲータ
    public delegate bool IOptionEntityIOWriter(string tag, string value);

    //--------------------------------------------------
    /**
     * @interface IOptionEntityIO
     * @brief オプションの入出力インターフェース
     */
    //--------------------------------------------------
    internal interface IOptionEntityIO
    {
        //値の参照
        bool Read(string name, out string value);
    }
}
