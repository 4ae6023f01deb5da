/*
 * Parameterless bool callback type, declared for validation results.
 */
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
	public delegate bool ValidatedHandle();
}
