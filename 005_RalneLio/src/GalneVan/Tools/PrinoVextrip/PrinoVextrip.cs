using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace GalneVan.Tools.PrinoVextrip {
    /// <summary>
    /// Adds no members; behaves exactly like the base ToolStrip.
    /// </summary>
    public class PrinoVextrip : System.Windows.Forms.ToolStrip {
        /// <summary>
        /// NoInlining keeps this constructor as its own call frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrinoVextrip() {
        }
    }
}
