using System.Windows;
using System.Windows.Controls;

namespace Dashboard.Views.Spinner
{
    /// <summary>
    /// A busy indicator; it turns while Spin is true. Its look is the style in RenvenorSpinner.xaml.
    /// </summary>
    public class RenvenorSpinner : Control
    {
        public static readonly DependencyProperty SpinProperty = DependencyProperty.Register(nameof(Spin), typeof(bool), typeof(RenvenorSpinner), new PropertyMetadata(false));

        static RenvenorSpinner()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RenvenorSpinner), new FrameworkPropertyMetadata(typeof(RenvenorSpinner)));
        }

        public bool Spin
        {
            get { return (bool)GetValue(SpinProperty); }
            set { SetValue(SpinProperty, value); }
        }
    }
}
