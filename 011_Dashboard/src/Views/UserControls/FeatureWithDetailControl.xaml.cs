using System.Windows;

namespace Dashboard.Views.UserControls
{
	/// <summary>
	/// One label/value row of a feature; the label gets a trailing colon when shown.
	/// </summary>
	public class FeatureDetail
	{
		public string Description;
		public string Value;

		public FeatureDetail(string description, string value)
		{
			Description = description;
			Value = value;
		}
	}
	
	/// <summary>
	/// Interaction logic for FeatureWithDetailControl.xaml
	/// </summary>
	public partial class FeatureWithDetailControl
	{
		public FeatureWithDetailControl()
		{
			InitializeComponent();
		}

		public FeatureWithDetailControl(string featureDisplayName, FeatureDetail[] featureDetails)
		{
			InitializeComponent();
			// Shows "{null}" rather than an empty header when no name is given.
			txtFeature.Text = featureDisplayName ?? "{null}";

			_featureDetails = featureDetails;

			if (_featureDetails == null)
			{
				// none available; clear background to prevent an accidental click in that area
				_featureDetails = new FeatureDetail[] { };
				grdDetails.Background = System.Windows.Media.Brushes.Transparent;
			}
			// There are five fixed row pairs, so only the first five details are shown and any
			// beyond index 4 are ignored.
			if (_featureDetails.Length > 0)
			{
				txtDesc1.Text = _featureDetails[0].Description + @":";
				txtValue1.Text = _featureDetails[0].Value;

				// deal with the (install location) processing
				if (string.IsNullOrEmpty(featureDisplayName) && _featureDetails[0].Description == Properties.Resources.InstallLocation)
				{
					txtValue1.ToolTip = (Properties.Resources.TooltipInstallLocationOfComponents);
				}
			}
			else
			{
				// some feature won't have any details, so just hide them
				txtDesc1.Visibility = Visibility.Hidden;
				txtValue1.Visibility = Visibility.Hidden;
			}

			if (_featureDetails.Length > 1)
			{
				txtDesc2.Text = _featureDetails[1].Description + @":";
				txtValue2.Text = _featureDetails[1].Value;
			}
			else
			{
				// some feature won't have any details, so just hide them
				txtDesc2.Visibility = Visibility.Hidden;
				txtValue2.Visibility = Visibility.Hidden;
			}

			if (_featureDetails.Length > 2)
			{
				txtDesc3.Text = _featureDetails[2].Description + @":";
				txtValue3.Text = _featureDetails[2].Value;
			}
			else
			{
				// some feature won't have any details, so just hide them
				txtDesc3.Visibility = Visibility.Hidden;
				txtValue3.Visibility = Visibility.Hidden;
			}

			if (_featureDetails.Length > 3)
			{
				txtDesc4.Text = _featureDetails[3].Description + @":";
				txtValue4.Text = _featureDetails[3].Value;
			}
			else
			{
				// some feature won't have any details, so just hide them
				txtDesc4.Visibility = Visibility.Hidden;
				txtValue4.Visibility = Visibility.Hidden;
			}

			if (_featureDetails.Length > 4)
			{
				txtDesc5.Text = _featureDetails[4].Description + @":";
				txtValue5.Text = _featureDetails[4].Value;
			}
			else
			{
				// some feature won't have any details, so just hide them
				txtDesc5.Visibility = Visibility.Hidden;
				txtValue5.Visibility = Visibility.Hidden;
			}
		}

		private FeatureDetail[] _featureDetails;
	}
}
