/*
 * Supplies a WinForms Label subclass that adds no behavior of its own.
 */
namespace GalneVan.Tools.SysButton
{
	public class SysLabel: System.Windows.Forms.Label
	{

		# region Constructor
		public SysLabel()
		{
		}
		#endregion
	}
}
