/*
 * Highlights one of the wizard's three step labels and picks the arrow image after each. The
 * constructor fills parallel lists in screen order, and UpdatePage uses one index for a label and
 * for the arrow following it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace velteDor.Navi
{
    /// <summary>
    /// ウィザードのナビゲータコントロールです。
    /// </summary>
    public partial class WzdNavi : UserControl
    {
        /// <summary>
        /// 本クラスのインスタンスを初期化します。
        /// </summary>
        public WzdNavi(WizardMonSetup fmWzd)
        {
            InitializeComponent();
            m_fmWzd = fmWzd;
            // List order fixes the step numbers from 0; InitializeComponent must run first, or
            // null entries are added.
            m_listLabel.Add(labelPanel1);
            m_listLabel.Add(labelPanel2);
            m_listLabel.Add(labelPanel3);
            m_picBox.Add(pictureBoxArrow1);
            m_picBox.Add(pictureBoxArrow2);
        }

        /// <summary>
        /// ウィザードで現在アクティブのページを設定します。
        /// </summary>
        /// <param name="nPageNo">ページ番号</param>
        public bool UpdatePage(int nPageNo)
        {
            // A rejected number returns false and changes nothing.
            if (nPageNo < 0 || nPageNo >= m_listLabel.Count) {
                return false;
            }
            this.TabStop = false;   //本コントロールはフォーカスを受けない
            int nLoop = 0;
            foreach (Label label in m_listLabel) {
                if (nLoop == nPageNo) {
                    label.BorderStyle = BorderStyle.FixedSingle;    //枠あり
                    label.BackColor = SystemColors.Window;
                    label.ForeColor = SystemColors.WindowText;
                    // The last label has no arrow after it; for page 1, arrow 2 gets image 0 and
                    // arrow 1 gets image 1.
                    if (nLoop < m_listLabel.Count - 1)
                        m_picBox[nLoop].Image = imageListArrow.Images[0];
                } else {
                    label.BorderStyle = BorderStyle.None;           //枠なし
                    label.BackColor = SystemColors.Control;
                    label.ForeColor = SystemColors.WindowText;
                    if (nLoop < m_listLabel.Count - 1)
                        m_picBox[nLoop].Image = imageListArrow.Images[1];
                }
                ++nLoop;
            }

            return true;
        }
    }
}
