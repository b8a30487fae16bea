/*
 * Supplies a WinForms MenuStrip subclass with an empty constructor and no added behavior.
 */
namespace GalneVan.Tools.SysMenuStrip
{
	public class SysMenuStrip: System.Windows.Forms.MenuStrip
	{
		# region Constructor
		public SysMenuStrip()
		{
		}
		# endregion
	}
}
