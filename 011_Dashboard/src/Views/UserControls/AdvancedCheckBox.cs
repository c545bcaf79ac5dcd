using System.Windows;

namespace Dashboard.Views.UserControls
{
	/// <summary>
	/// Kind of a test for building a custom component.
	/// This will just be a regular CheckBox with an extra ability to show or hide
	/// a inner "warning" symbol in the box of the checkbox.
	/// </summary>
	public class AdvancedCheckBox : System.Windows.Controls.CheckBox
	{
		/// <summary>
		/// Collapsed by default, so the warning mark only shows once a caller or style sets
		/// WarningVisibility.
		/// </summary>
		internal static readonly Visibility WarningVisibilityDefaultValue = Visibility.Collapsed;
		/// <summary>
		/// The change callback is empty, so only bindings on this property react to a new value.
		/// </summary>
		public static readonly DependencyProperty WarningVisibilityProperty = DependencyProperty.Register(nameof(WarningVisibility), typeof(Visibility), typeof(AdvancedCheckBox), new UIPropertyMetadata(WarningVisibilityDefaultValue, OnWarningVisibilityChanged));

		/// <summary>
		/// Determine the visibility of the warning symbol in the checkbox.
		/// Default is collapsed.
		/// </summary>
		public Visibility WarningVisibility
		{
			get { return (Visibility)GetValue(WarningVisibilityProperty); }
			set { SetValue(WarningVisibilityProperty, value); }
		}

		/// <summary>
		/// Called when the Visibility of the warning symbol changes.
		/// </summary>
		static void OnWarningVisibilityChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
		}
	}
}
