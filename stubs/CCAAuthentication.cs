// 代替(スタブ): 試用ライセンス認証コンポーネント CCAAuthentication の代わり。
// 本物は入手できないため、認証は常に拒否する(試用期限切れとして扱う)。
using System;

namespace CCAAuthentication
{
    /// <summary>
    /// 試用ライセンス認証の代替クラスです。
    /// </summary>
    public class CCAAuthentication : IDisposable
    {
        /// <summary>
        /// ライセンス認証を行う(代替のため常に拒否する)
        /// </summary>
        /// <returns>常にfalse</returns>
        public bool CCAAuthentication_Licence(string strExePath, string strAppPath, bool blnTrial)
        {
            return false;
        }

        /// <summary>
        /// 使用中のリソースを解放する
        /// </summary>
        public void Dispose()
        {
        }
    }
}
