/*
 * Parameterless bool callback type, declared for a validation check.
 */
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
	public delegate bool ValidatingHandle();
}
