/*
 * Holds one named option value and delegates its reading and writing to replaceable reader and
 * writer delegates. A new entity starts with private defaults that always fail, so Get and Save
 * return false until RegistReader and RegistWriter supply working delegates. Successful reads and
 * writes cache the value in LastValue, which IsEqual compares against without touching storage.
 */
using System;
using System.Text;

namespace Viewer.Option
{
    //--------------------------------------------------
    /**
     * @interface IOptionEntity
     * @brief オプションのエントリー管理インターフェース
     */
    //--------------------------------------------------
    internal interface IOptionEntity
    {
        //オプションキー
        string Key{ get; }

        //最終オプション値
        string LastValue { get; }

        //オプション値
        bool Get(out string value);

        //オプション値
        bool Save(string value);

        //オプション値の比較
        bool IsEqual(string value);

        //読込デリゲータ設定
        void RegistReader(IOptionEntityIOReader reader);

        //出力デリゲータ設定
        void RegistWriter(IOptionEntityIOWriter writer);
    }

    //--------------------------------------------------
    /**
     * @class OptionEntity
     * @brief オプションのエントリー管理クラス
     */
    //--------------------------------------------------
    public class OptionEntity : IOptionEntity
    {
        //--------------------------------------------------
        #region 基本操作
        //保存先キー
        public string Key { get; private set; }
        //保存値
        public string LastValue { get; private set; }
        #endregion

        //--------------------------------------------------
        #region インスタンスメソッド
        //入出力値
        protected IOptionEntityIOReader mIOReader;
        protected IOptionEntityIOWriter mIOWriter;

        //オブジェクトを生成する場合に使う
        public OptionEntity(string key)
        {
            // Defaults are installed instead of null so a fresh entity fails through its delegates
            // returning false.
            mIOReader = new IOptionEntityIOReader(DefaultReader);
            mIOWriter = new IOptionEntityIOWriter(DefaultWriter);

            Key = key;
        }
        ~OptionEntity()
        {
            // The finalizer only drops the delegate references.
            UnRegistReader();
            UnRegistWriter();
        }

        /// <summary>
        /// 値の参照
        /// </summary>
        public virtual bool Get(out string value)
        {
            // value is assigned first because an out parameter must be set on every path. When the
            // reader fails, value keeps whatever the reader wrote and LastValue is left unchanged.
            value = "";

            if (mIOReader == null) return false;
            if (!mIOReader(Key, out value)) return false;

            LastValue = value;
            return true;
        }
        /// <summary>
        /// 値の設定
        /// </summary>
        public virtual bool Save(string value)
        {
            if (mIOWriter == null) return false;
            // LastValue changes only after the writer reports success, so a failed save keeps the
            // previous cached value.
            if (!mIOWriter(Key, value)) return false;

            LastValue = value;
            return true;
        }

        /// <summary>
        /// 文字列表現
        /// </summary>
        public override string ToString()
        {
            StringBuilder buf=new StringBuilder();
            buf.AppendLine("[OptionEntity]:Key       = " + Key);
            buf.AppendLine("              :LastValue = " + LastValue);

            return buf.ToString();
        }
        /// <summary>
        /// 値の比較
        /// </summary>
        public virtual bool IsEqual(string value) 
        {
            // string.Equals is ordinal and accepts nulls; before any successful Get or Save
            // LastValue is null, so only a null argument matches.
            return string.Equals(LastValue, value);
        }

        /// <summary>
        /// 入出力デリゲータの設定
        /// </summary>
        public void RegistReader(IOptionEntityIOReader reader)
        {
            // A null reader is ignored, so the current reader, default or registered, stays in
            // place.
            if (reader == null) return;
            if (mIOReader != null) mIOReader = null;

            mIOReader = reader;
        }
        public void RegistWriter(IOptionEntityIOWriter writer)
        {
            if (writer == null) return;
            if (mIOWriter != null) mIOWriter = null;

            mIOWriter = writer;
        }

        /// <summary>
        /// 入出力デリゲータの解除
        /// </summary>
        private void UnRegistReader()
        {
            mIOReader = null;
        }
        private void UnRegistWriter()
        {
            mIOWriter = null;
        }
        #endregion

        //--------------------------------------------------
        #region センセーの独自関数
        //--------------------------------------------------
        //参照できない場合の処理
        private bool DefaultReader(string tag, out string value)
        {
            // Both defaults report failure; the reader also hands back an empty string.
            value = "";
            return false;
        }
        //保存できない場合の処理
        private bool DefaultWriter(string tag, string value)
        {
            return false;
        }
        #endregion
    }
}
