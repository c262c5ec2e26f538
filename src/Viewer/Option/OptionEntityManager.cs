/*
 * Keeps a single lazily created manager that maps option keys to OptionEntity objects and forwards
 * get, save, compare and delegate registration calls to them. The private constructor registers
 * two entries, so lookups for any other key return false or do nothing. Entries start with failing
 * default delegates, so RegistIO must run for a key before its GetValue or SaveValue can succeed.
 */
using System.Collections.Generic;

namespace Viewer.Option
{
    //--------------------------------------------------
    /**
     * @class OptionEntityManager
     * @brief オプションの管理クラス
     */
    //--------------------------------------------------
    internal class OptionEntityManager
    {
        //--------------------------------------------------
        #region インスタンスメソッド
        public static OptionEntityManager instance;

        //オブジェクトを生成する
        public static OptionEntityManager CreateInstance()
        {
            // Created on first call and returned unchanged afterward until ReleaseInstance clears
            // the static field.
            if (instance == null)
            {
                instance = new OptionEntityManager();
            }
            return instance;
        }
        ///オブジェクトを解放する
        public void ReleaseInstance()
        {
            if (instance == null) return;
            if (entites == null) return;

            // After release this object's dictionary is null, so callers must get a fresh manager
            // from CreateInstance; that one rebuilds both entries with empty cached values.
            entites.Clear();
            entites = null;
            instance = null;
        }
        #endregion

        //--------------------------------------------------
        #region メンバー
        //エントリーの一括管理
        private Dictionary<eOPTION_KEY, IOptionEntity> entites;

        //エントリーの値取得
        public bool GetValue(eOPTION_KEY tags, out string value)
        {
            value = "";
            // Unknown key: value stays the empty string and false is returned, the same result as
            // a failed read.
            if (!entites.ContainsKey(tags)) return false;

            return entites[tags].Get(out value);
        }
        //エントリーの値保存
        public bool SaveValue(eOPTION_KEY tags, string value)
        {
            if (!entites.ContainsKey(tags)) return false;

            return entites[tags].Save(value);
        }
        //エントリーの等値比較
        public bool IsEqualValue(eOPTION_KEY tags, string currentValue)
        {
            if (!entites.ContainsKey(tags)) return false;

            return entites[tags].IsEqual(currentValue);
        }
        //エントリーの入出力デリゲータ設定
        public void RegistIO(eOPTION_KEY tags, IOptionEntityIOReader reader, IOptionEntityIOWriter writer)
        {
            if (!entites.ContainsKey(tags)) return;

            // Null delegates are passed on and ignored by the entity, so RegistIO(tag, reader,
            // null) replaces only the reader.
            RegistReader(tags, reader);
            RegistWriter(tags, writer);
        }
        //エントリーの読込デリゲータ設定
        public void RegistReader(eOPTION_KEY tags, IOptionEntityIOReader reader)
        {
            if (!entites.ContainsKey(tags)) return;

            entites[tags].RegistReader(reader);
        }
        //エントリーの出力デリゲータ設定
        public void RegistWriter(eOPTION_KEY tags, IOptionEntityIOWriter writer)
        {
            if (!entites.ContainsKey(tags)) return;

            entites[tags].RegistWriter(writer);
        }
        //エントリー数
        public int GetOptionCount() { return entites.Count; }

        //文字列表現
        public override string ToString()
        {
            return "[OptionEntityManager] Entites: Count=" + GetOptionCount().ToString();
        }
        #endregion

        //--------------------------------------------------
        #region デストラクタ、コンストラクタ
        //制限
        private OptionEntityManager()
        {
            // Capacity 32 is only the starting size; GetOptionCount returns 2 after construction.
            // Each entity's storage key is the alias name of its enum value.
            entites = new Dictionary<eOPTION_KEY, IOptionEntity>(32);

            entites.Add(eOPTION_KEY.LOG_SPAN,     new OptionEntity(eOPTION_KEY.LOG_SPAN.ToAliasName()));
            entites.Add(eOPTION_KEY.LOG_TARGET, new OptionEntity(eOPTION_KEY.LOG_TARGET.ToAliasName()));
        }
        //デストラクタ
        ~OptionEntityManager()
        {
            ReleaseInstance();
        }
        #endregion
    }
}
