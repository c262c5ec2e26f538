/*
 * Runs the whole file-selection path. It points AppFilePath at a temporary folder of monthly CSV
 * files, opens frmFilelist from the main form, checks a month, and verifies the merged grid.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Viewer.Forms;
using Xunit;

namespace Viewer.Tests
{
    public class SelectSecureListFormTests
    {
        [Fact]
        public void ファイル選択画面で選んだ月のログがグリッドに表示される()
        {
            string strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(strDir, "sub"));
            File.WriteAllLines(Path.Combine(strDir, "202401_warn.csv"), new[] { "日時,PC名", "2024/01/05,PC01", "2024/01/06,PC02" });
            File.WriteAllLines(Path.Combine(strDir, "sub", "202401_svc.csv"), new[] { "日時,PC名", "2024/01/20,PC03" });
            File.WriteAllLines(Path.Combine(strDir, "202402_warn.csv"), new[] { "日時,PC名", "2024/02/01,PC01" });
            // notes.csv has no month prefix, and the test expects it to add no entry to the month
            // list.
            File.WriteAllLines(Path.Combine(strDir, "notes.csv"), new[] { "a,b" });
            AppVariable.AppVariable.AppFilePath = strDir;
            TestRegistry.Store("LOG_SPAN", "30日");
            // LOG_TARGET is deleted so that the label's target part comes out empty.
            TestRegistry.Store("LOG_TARGET", (byte[])null);

            using (SelectSecureListForm frm = new SelectSecureListForm(Program.cryptKey))
            {
                frm.Show();
                Assert.Equal("ログ期間：30日　ログ対象：", frm.Controls["lblOption"].Text);

                string[] arrMonths = null;
                bool[] arrEnabled = new bool[2];
                int intChecked = 0;
                // The handler runs on a timer tick while the list is modal. Pressing btnInput has
                // to close the list so that PerformClick can return.
                Dialogs.WhileModal(() => ((Button)frm.Controls["btnFileSelect"]).PerformClick(), dlg =>
                {
                    frmFilelist frmList = (frmFilelist)dlg;
                    CheckedListBox list = (CheckedListBox)frmList.Controls["checkedListFilelist"];
                    arrMonths = list.Items.Cast<string>().ToArray();
                    arrEnabled[0] = frmList.btnInput.Enabled;
                    // Checking item 0 after item 1 leaves only one checked item, so the list keeps
                    // a single month. btnInput stays disabled until something is checked.
                    list.SetItemChecked(1, true);
                    list.SetItemChecked(0, true);
                    intChecked = list.CheckedItems.Count;
                    arrEnabled[1] = frmList.btnInput.Enabled;
                    frmList.btnInput.PerformClick();
                });

                Assert.Equal(new[] { "2024年01月", "2024年02月" }, arrMonths);
                Assert.Equal(new[] { false, true }, arrEnabled);
                Assert.Equal(1, intChecked);
                DataGridView grid = (DataGridView)frm.Controls["grdLog"];
                Assert.Equal(new[] { "日時", "PC名" }, grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
                // January rows come from both the top folder and sub, with the second header
                // dropped. Sorting removes any dependence on file order.
                Assert.Equal(new[] { "PC01", "PC02", "PC03" }, grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).OrderBy(s => s));
            }
            Directory.Delete(strDir, true);
        }
    }
}
