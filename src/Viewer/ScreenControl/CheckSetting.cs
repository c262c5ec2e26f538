/*
 * Groups input checks used by screens: date strings are parsed into fixed text formats paired with
 * a "True" or "False" result string, and checkbox, combo box and grid states are reduced to a
 * value or a flag. The methods keep no state, so one instance can serve any number of calls.
 */
using System;
using System.Windows.Forms;

namespace Viewer.ScreenControl
{
    /// <summary>
    /// チェック系の処理を集めたクラスになります。
    /// </summary>
    public class CheckSetting
    {
        /// <summary>
        /// 主年月のチェックを行い返却します。
        /// </summary>
        /// <param name="Data">主年月情報</param>
        /// <returns>string</returns>
        public string[] chkMainDataTime(string Data)
        {
            DateTime dtmDate = new DateTime();
            string strChkDate = Data.Replace(" ", "");
            bool bnlResult = true;
            // Result layout: index 0 holds the formatted date, index 1 the bool.ToString() text.
            string[] Day = new string[2];

            // Input that is only the placeholder characters, once spaces are removed, counts as a
            // valid empty date: ["", "True"].
            if (strChkDate == "年月日")
            {
                Day[0] = "";
                Day[1] = bnlResult.ToString();
            }
            else
            {
                // The original text, spaces included, is parsed. On failure dtmDate is
                // DateTime.MinValue, so index 0 becomes "0001/01/01" (slashes follow the culture's
                // date separator) beside "False".
                bnlResult = DateTime.TryParse(Data, out dtmDate);
                Day[0] = dtmDate.ToString("yyyy/MM/dd");
                Day[1] = bnlResult.ToString();
            }
            return Day;
        }

        /// <summary>
        /// 副年月のチェックを行い返却します。
        /// </summary>
        /// <param name="Data">副年月情報</param>
        /// <returns>string</returns>
        public string[] ChkSubDateTime(string Data)
        {
            DateTime dtmDate = new DateTime();
            string[] Day = new string[2];
            string strChkDate = Data.Replace(" ", "");
            // The space-free text must be exactly 8 characters, e.g. "2024年03月" (4+1+2+1); parsing
            // the original text then gives index 0 "2024/03".
            if (strChkDate.Length == 8 && DateTime.TryParse(Data, out dtmDate))
            {
                Day[0] = dtmDate.ToString("yyyy/MM");
                Day[1] = true.ToString();
            }
            else if (strChkDate == "年月")
            {
                // The placeholder alone is valid but leaves index 0 null, unlike chkMainDataTime,
                // which returns an empty string.
                Day[1] = true.ToString();
            }
            else
            {

                // Every other input, including a parseable date of another length, is reported
                // invalid with index 0 null.
                Day[1] = false.ToString();
            }
            return Day;
        }

        /// <summary>
        /// チェックボックスがチェック場合にString型に置き換え返却します。
        /// </summary>
        /// <param name="TargetChkBox">対象チェックボックス</param>
        /// <returns>string</returns>
        public string chkBoxStringConversion(CheckBox TargetChkBox)
        {
            // null, not an empty string, signals an unchecked box.
            string strTarget = null;

            if (TargetChkBox.Checked)
            {
                strTarget = TargetChkBox.Text;
            }
            return strTarget;
        }
        /// <summary>
        /// 配列内にチェックがないチェックボックスがあるかチェック
        /// </summary>
        /// <param name="arrChk">対象チェックボックス配列</param>
        /// <returns>最初のチェックがないチェックボックス（すべてチェック済みの場合はnull）</returns>
        public CheckBox chkChecked(CheckBox[] arrChk)
        {
            int intChk = -1;

            // Scans in array order and returns the first unchecked box; an empty or all-checked
            // array yields null.
            for (int Count = 0; arrChk.Length > Count; Count++)
            {
                if (arrChk[Count].Checked == false)
                {
                    intChk = Count;
                    break;
                }
            }
            return intChk < 0 ? null : arrChk[intChk];
        }
        /// <summary>
        /// TrueFalse配列内にチェックがないチェックボックスがあるかチェック
        /// </summary>
        /// <returns>いずれかがチェックされていればtrue</returns>
        public bool chkChecked(bool chkChecked1, bool chkChecked2, bool chkChecked3, bool chkChecked4,
            bool chkChecked5, bool chkChecked6)
        {
            bool bnlChk = true;

            // Returns false only when all six flags are false; one true is enough.
            if (chkChecked1 == false && chkChecked2 == false && chkChecked3 == false && chkChecked4 == false &&
                chkChecked5 == false && chkChecked6 == false)
            {
                bnlChk = false;
            }
            return bnlChk;
        }
        
        /// <summary>
        /// パソコン名が入っているかチェックTrue
        /// </summary>
        public bool chkComputerName(ComboBox cboWarningComputerName)
        {
            bool bnlChk = true;
            // Only an empty Text fails; spaces count as an entered name.
            if (cboWarningComputerName.Text == "")
            {
                bnlChk = false;
            }
            return bnlChk;
        }

        /// <summary>
        /// グリッドになにかあるかチェック
        /// </summary>
        /// <param name="grdTarget">対象グリッド</param>
        public bool chkDataGridView(DataGridView grdTarget)
        {
            bool bnlChk = true;

            // With AllowUserToAddRows enabled the new-row placeholder is counted, so a grid with
            // no data rows can still pass.
            if (grdTarget.Rows.Count <= 0)
            {
                bnlChk = false;
            }
            return bnlChk;
        }
    }
}
