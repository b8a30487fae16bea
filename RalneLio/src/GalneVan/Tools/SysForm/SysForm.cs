namespace GalneVan.Tools.SysForm
{
	/// <summary>
	/// The base of the program's own windows; its static logger serves every form.
	/// </summary>
	public class SysForm : System.Windows.Forms.Form
	{
		public static Logger.ExceptionLogger m_objLogFile = new Logger.ExceptionLogger("SysForm");

		# region Constructor
		public SysForm()
		{
		}
		# endregion
	}
}
