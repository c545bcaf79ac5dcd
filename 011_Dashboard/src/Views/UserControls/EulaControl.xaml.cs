/*
 * Code-behind for the license-terms control; its constructor only builds the XAML-defined layout.
 */
using System.Windows;
using System.Windows.Input;

namespace Dashboard.Views.UserControls
{
	/// <summary>
	/// Interaction logic for EulaControl.xaml
	/// </summary>
	public partial class EulaControl
	{
		public EulaControl()
		{
			InitializeComponent();
		}

		private void LiscenseTerms_OnMouseDown(object sender, MouseButtonEventArgs e)
		{
			
		}
	}
}
