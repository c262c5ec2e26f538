/*
 * Checks CheckSetting's validators, which return the normalized text plus "True" or "False". It
 * also checks the first-unchecked lookup, plus CSVOutput's recursive file search and app path.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Viewer.ScreenControl;
using Xunit;

namespace Viewer.Tests
{
    public class ScreenControlTests
    {
        [Fact]
        public void 年月日と年月の入力とチェックボックスをチェックする()
        {
            CheckSetting check = new CheckSetting();
            // Single-digit month and day are zero-padded. The blank placeholder "年 月 日" is valid
            // and normalizes to an empty string, while month 13 fails.
            Assert.Equal(new[] { "2024/01/05", "True" }, check.chkMainDataTime("2024/1/5"));
            Assert.Equal(new[] { "", "True" }, check.chkMainDataTime("年 月 日"));
            Assert.Equal("False", check.chkMainDataTime("2024/13/01")[1]);

            Assert.Equal(new[] { "2024/01", "True" }, check.ChkSubDateTime("2024年01月"));
            Assert.Equal("True", check.ChkSubDateTime("年 月")[1]);
            // The year-month check accepts only the 年/月 form, so "2024/1" fails.
            Assert.Equal("False", check.ChkSubDateTime("2024/1")[1]);
            Assert.Equal("False", check.ChkSubDateTime("2024年13月")[1]);

            CheckBox[] arrChk = { new CheckBox { Checked = true }, new CheckBox() };
            // chkChecked returns the first unchecked box, or null once every box is checked.
            Assert.Same(arrChk[1], check.chkChecked(arrChk));
            arrChk[1].Checked = true;
            Assert.Null(check.chkChecked(arrChk));
        }

        [Fact]
        public void フォルダ配下の一致するファイルをすべてリストに追加する()
        {
            string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(strDir, "sub"));
            File.WriteAllText(Path.Combine(strDir, "a.csv"), "");
            File.WriteAllText(Path.Combine(strDir, "sub", "b.csv"), "");
            File.WriteAllText(Path.Combine(strDir, "c.txt"), "");
            ArrayList files = new ArrayList { "既存" };

            // The search recurses into sub, filters by pattern, and appends to the list without
            // clearing the existing entry.
            CSVOutput.GetAllFiles(strDir, "*.csv", ref files);

            // The list is sorted first because the order in which files are found is not asserted.
            files.Sort();
            Assert.Equal(new object[] { Path.Combine(strDir, "a.csv"), Path.Combine(strDir, "sub", "b.csv"), "既存" }, files.ToArray());
            Assert.Equal(Path.GetDirectoryName(typeof(CSVOutput).Assembly.Location), CSVOutput.GetAppPath());
            Directory.Delete(strDir, true);
        }
    }
}
