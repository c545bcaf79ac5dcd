/*
 * Holds two boolean flags and a warning message as plain internal fields.
 */
namespace Dashboard.Models

{

	public class NavigationPageArgs

	{

		internal bool IsEnterpriseSelected;

		internal string WarningMessage;

		internal bool RunValidationOnConfiurationScreen;

	}

}
