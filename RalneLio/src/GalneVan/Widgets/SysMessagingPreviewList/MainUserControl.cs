using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.Presenter;
using TORTEZA.SysMessagingItems;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// Class name : MainUserControl.
    /// purpose : the preview of the selected item. Its Hex tab shows the bytes of the file the
    /// item's presenter gives: a mail's EML file, or the mailbox file itself.
    /// </summary>
    public class MainUserControl : UserControl
    {
        #region Class Variables

        private const string CLASS_NAME = "MainUserControl";
        /// <summary>
        /// The most bytes the Hex tab shows of a file.
        /// </summary>
        private const int MAX_HEX_BYTES = 64 * 1024;
        private static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger(CLASS_NAME);

        private TabControl m_objTabs;
        internal TextBox m_txtHex;

        #endregion

        #region Constructor

        public MainUserControl()
        {
            m_txtHex = new TextBox();
            m_txtHex.Multiline = true;
            m_txtHex.ReadOnly = true;
            m_txtHex.ScrollBars = ScrollBars.Both;
            m_txtHex.WordWrap = false;
            m_txtHex.Font = new Font(FontFamily.GenericMonospace, 9F);
            m_txtHex.Dock = DockStyle.Fill;
            TabPage l_objHexPage = new TabPage("Hex");
            l_objHexPage.Controls.Add(m_txtHex);
            m_objTabs = new TabControl();
            m_objTabs.Dock = DockStyle.Fill;
            m_objTabs.TabPages.Add(l_objHexPage);
            Controls.Add(m_objTabs);
        }

        #endregion

        #region Behaviors

        internal static void LogError(string p_strClassName, string p_strFunctionName, Exception p_objException)
        {
            m_objLogFile.LogError(p_strClassName, p_strFunctionName, p_objException);
        }

        /// <summary>
        /// Shows a mail's EML file, or the file at a path; anything else clears the preview.
        /// </summary>
        internal void ShowItem(object p_objItem)
        {
            try
            {
                ViewPresenter l_objPresenter = p_objItem is Mail ? new MailHexViewPresenter()
                    : p_objItem is string ? (ViewPresenter)new HexViewPresenter() : null;
                string l_strPath = null == l_objPresenter ? null : Convert.ToString(l_objPresenter.InitViewDetails(p_objItem));
                m_txtHex.Text = string.IsNullOrEmpty(l_strPath) || !File.Exists(l_strPath) ? string.Empty : HexDump(l_strPath);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "ShowItem", ex);
            }
        }

        internal void ClearView()
        {
            m_txtHex.Text = string.Empty;
        }

        /// <summary>
        /// Offset, sixteen bytes in hex and the same bytes as text, a line each.
        /// </summary>
        private static string HexDump(string p_strPath)
        {
            byte[] l_arrBytes;
            using (FileStream l_objStream = File.OpenRead(p_strPath))
            {
                l_arrBytes = new byte[Math.Min(l_objStream.Length, MAX_HEX_BYTES)];
                l_objStream.Read(l_arrBytes, 0, l_arrBytes.Length);
            }
            StringBuilder l_objText = new StringBuilder();
            for (int l_nLine = 0; l_nLine < l_arrBytes.Length; l_nLine += 16)
            {
                l_objText.Append(l_nLine.ToString("X8")).Append("  ");
                StringBuilder l_objChars = new StringBuilder();
                for (int l_nByte = l_nLine; l_nByte < l_nLine + 16; l_nByte++)
                {
                    l_objText.Append(l_nByte < l_arrBytes.Length ? l_arrBytes[l_nByte].ToString("X2") + " " : "   ");
                    if (l_nByte < l_arrBytes.Length)
                        l_objChars.Append(l_arrBytes[l_nByte] >= 32 && l_arrBytes[l_nByte] < 127 ? (char)l_arrBytes[l_nByte] : '.');
                }
                l_objText.Append(' ').Append(l_objChars).Append("\r\n");
            }
            return l_objText.ToString();
        }

        #endregion
    }
}
