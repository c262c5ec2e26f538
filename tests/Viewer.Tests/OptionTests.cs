/*
 * Checks option reading in two ways. First, the main form's Load must leave readers on the shared
 * manager. Second, the registry reader and a bare OptionEntity must fail cleanly when data or
 * delegates are missing.
 */
using SelectMain;
using Viewer.Option;
using Xunit;

namespace Viewer.Tests
{
    public class OptionTests
    {
        [Fact]
        public void メイン画面が登録した読込でオプションを復号して比較する()
        {
            TestRegistry.Store("LOG_SPAN", "7日");
            TestRegistry.Store("LOG_TARGET", "警告ログ");
            // Showing the form runs Load, which registers the readers. Disposing the form does not
            // remove them, as the later CreateInstance call still reads LOG_TARGET.
            using (SelectSecureListForm frm = new SelectSecureListForm(Program.cryptKey))
            {
                frm.Show();
            }
            OptionEntityManager manager = OptionEntityManager.CreateInstance();
            string strValue;
            Assert.True(manager.GetValue(eOPTION_KEY.LOG_TARGET, out strValue));
            Assert.Equal("警告ログ", strValue);
            Assert.True(manager.IsEqualValue(eOPTION_KEY.LOG_TARGET, "警告ログ"));
            Assert.False(manager.IsEqualValue(eOPTION_KEY.LOG_TARGET, "全ログ"));
        }

        [Fact]
        public void 値がない_復号できない_読込がない場合は取得できない()
        {
            OptionEntityIOForRegistory oRegistory = new OptionEntityIOForRegistory(SelectReg.REG_PATH);
            string strValue;
            TestRegistry.Store("LOG_SPAN", (byte[])null);
            Assert.False(oRegistory.Read("LOG_SPAN", out strValue));
            // Three bytes cannot be decrypted, so Read reports failure instead of throwing.
            TestRegistry.Store("LOG_SPAN", new byte[] { 1, 2, 3 });
            Assert.False(oRegistory.Read("LOG_SPAN", out strValue));

            // An entity with no reader or writer fails both Get and Save. Once a writer returning
            // true is registered, Save succeeds and IsEqual compares against the saved value.
            OptionEntity entity = new OptionEntity(eOPTION_KEY.LOG_SPAN.ToAliasName());
            Assert.False(entity.Get(out strValue));
            Assert.False(entity.Save("30日"));
            entity.RegistWriter((string tag, string value) => true);
            Assert.True(entity.Save("30日"));
            Assert.True(entity.IsEqual("30日"));
        }
    }
}
