/*
 * Code-behind for a progress row. The second constructor shows the given name, or "{null}" when it
 * is null, and stores the tag in Tag.
 */
namespace Dashboard.Views.UserControls
{
	/// <summary>
	/// Interaction logic for ProgressBarControl.xaml
	/// </summary>
	public partial class ProgressBarControl
	{
		public ProgressBarControl()
		{
			InitializeComponent();
		}

		public ProgressBarControl(string progressName, string tag)
		{
			InitializeComponent();
			txtInstallerName.Text = progressName ?? "{null}";
			Tag = tag;
		}
	}
}
