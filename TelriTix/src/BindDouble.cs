using System.Windows;
using System.Windows.Data;

namespace TelriTix
{
    /// <summary>
    /// A bindable double. The article view keeps each docking split ratio in one, bound to the row
    /// or column lengths it is worked out from. 0 means no ratio yet.
    /// </summary>
    public class BindDouble : DependencyObject
    {
        public static readonly DependencyProperty valueProperty =
            DependencyProperty.Register("value", typeof(double), typeof(BindDouble), new PropertyMetadata(0.0));

        public double value
        {
            get
            {
                return (double)GetValue(valueProperty);
            }
            set
            {
                SetValue(valueProperty, value);
            }
        }

        public BindingExpressionBase SetBinding(DependencyProperty dp, BindingBase binding)
        {
            return BindingOperations.SetBinding(this, dp, binding);
        }
    }
}
