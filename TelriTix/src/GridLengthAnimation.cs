using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace TelriTix
{
    /// <summary>
    /// Animates a GridLength (a column width) in pixels from From to To, for folding and opening
    /// the scrap list column.
    /// </summary>
    public class GridLengthAnimation : AnimationTimeline
    {
        public static readonly DependencyProperty FromProperty =
            DependencyProperty.Register("From", typeof(GridLength), typeof(GridLengthAnimation));

        public static readonly DependencyProperty ToProperty =
            DependencyProperty.Register("To", typeof(GridLength), typeof(GridLengthAnimation));

        public GridLength From
        {
            get
            {
                return (GridLength)GetValue(FromProperty);
            }
            set
            {
                SetValue(FromProperty, value);
            }
        }

        public GridLength To
        {
            get
            {
                return (GridLength)GetValue(ToProperty);
            }
            set
            {
                SetValue(ToProperty, value);
            }
        }

        public override Type TargetPropertyType
        {
            get
            {
                return typeof(GridLength);
            }
        }

        protected override Freezable CreateInstanceCore()
        {
            return new GridLengthAnimation();
        }

        /// <summary>
        /// The width moves linearly with the clock's progress, for example from 40 to 240 it is 140
        /// at half time.
        /// </summary>
        public override object GetCurrentValue(object defaultOriginValue, object defaultDestinationValue, AnimationClock animationClock)
        {
            double fromValue = From.Value;
            double toValue = To.Value;
            double progress = animationClock.CurrentProgress.HasValue ? animationClock.CurrentProgress.Value : 0;

            return new GridLength(fromValue + (toValue - fromValue) * progress, GridUnitType.Pixel);
        }
    }
}
