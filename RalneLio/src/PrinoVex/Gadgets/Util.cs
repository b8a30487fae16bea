using System.Windows.Forms;

namespace PrinoVex.Gadgets
{
    public enum Choice
    {
        OK,
        OKCancel,
        YesNo
    }

    public enum IconType
    {
        ERROR,
        INFORMATION,
        WARNING
    }

    /// <summary>
    /// Class name : Util.
    /// purpose : the program's alerts.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// A message box with the caption as its window title, the title above the text, the
        /// buttons and the icon given; returns the button pressed.
        /// </summary>
        public static DialogResult ShowAlert(string p_strCaption, string p_strTitle, string p_strText, Choice p_Choice, IconType p_Icon)
        {
            MessageBoxButtons l_Buttons = p_Choice == Choice.OK ? MessageBoxButtons.OK
                : p_Choice == Choice.OKCancel ? MessageBoxButtons.OKCancel : MessageBoxButtons.YesNo;
            MessageBoxIcon l_Icon = p_Icon == IconType.ERROR ? MessageBoxIcon.Error
                : p_Icon == IconType.WARNING ? MessageBoxIcon.Warning : MessageBoxIcon.Information;
            return MessageBox.Show(p_strTitle + "\n\n" + p_strText, p_strCaption, l_Buttons, l_Icon);
        }
    }
}
