/*
 * Declares two parameterless methods, LoadControl and SaveControl, for implementers to provide.
 */
using System.Windows.Forms;

namespace Norrotec.RalriBex
{
	interface IAdvancedSettings
	{
		void LoadControl();
		void SaveControl();
	}
}
