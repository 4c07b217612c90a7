// Stand-in for DevExpress (Xpf.Editors.DateNavigator DateNavigator): a WPF Calendar with a focused date,
// the page it shows (CalendarView) and SpecialDates, which are shown in bold.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace DevExpress.Xpf.Editors.DateNavigator
{
    public class DateNavigator : Calendar
    {
        private readonly ObservableCollection<DateTime> specialDates = new ObservableCollection<DateTime>();

        public DateNavigator()
        {
            specialDates.CollectionChanged += (s, e) => MarkSpecialDatesLater();
            Loaded += (s, e) => MarkSpecialDatesLater();
        }

        public ObservableCollection<DateTime> SpecialDates
        {
            get { return specialDates; }
        }

        /// <summary>
        /// The selected day while it is in the shown month, otherwise the shown date; setting it
        /// selects and shows that day.
        /// </summary>
        public DateTime FocusedDate
        {
            get
            {
                if (SelectedDate.HasValue && SelectedDate.Value.Year == DisplayDate.Year && SelectedDate.Value.Month == DisplayDate.Month)
                {
                    return SelectedDate.Value;
                }
                return DisplayDate;
            }
            set
            {
                SelectedDate = value;
                DisplayDate = value;
            }
        }

        public DateNavigatorCalendarView CalendarView
        {
            get
            {
                if (DisplayMode == CalendarMode.Year) return DateNavigatorCalendarView.Year;
                if (DisplayMode == CalendarMode.Decade) return DateNavigatorCalendarView.Decade;
                return DateNavigatorCalendarView.Month;
            }
        }

        protected override void OnPreviewMouseUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseUp(e);
            // The calendar keeps the mouse after a day is clicked, which would swallow the next click
            // outside it.
            if (Mouse.Captured is CalendarItem)
            {
                Mouse.Capture(null);
            }
        }

        protected override void OnDisplayDateChanged(CalendarDateChangedEventArgs e)
        {
            base.OnDisplayDateChanged(e);
            MarkSpecialDatesLater();
        }

        protected override void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            base.OnDisplayModeChanged(e);
            MarkSpecialDatesLater();
        }

        private void MarkSpecialDatesLater()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(MarkSpecialDates));
        }

        private void MarkSpecialDates()
        {
            foreach (CalendarDayButton button in FindDayButtons(this))
            {
                bool bSpecial = button.DataContext is DateTime &&
                    specialDates.Any(d => d.Date == ((DateTime)button.DataContext).Date);
                button.FontWeight = bSpecial ? FontWeights.Bold : FontWeights.Normal;
            }
        }

        private static IEnumerable<CalendarDayButton> FindDayButtons(DependencyObject parent)
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                CalendarDayButton button = child as CalendarDayButton;
                if (button != null)
                {
                    yield return button;
                }
                foreach (CalendarDayButton inner in FindDayButtons(child))
                {
                    yield return inner;
                }
            }
        }
    }
}
