/*
 * Subclasses the WinForms ToolStrip without adding or changing any behavior.
 */
using System.Windows.Forms;

namespace GalneVan.Tools.PrinoVextrip {
    public class PrinoVextrip : System.Windows.Forms.ToolStrip {
        /// <summary>
        /// Runs only the parameterless base ToolStrip constructor.
        /// </summary>
        public PrinoVextrip() {
        }
    }
}
