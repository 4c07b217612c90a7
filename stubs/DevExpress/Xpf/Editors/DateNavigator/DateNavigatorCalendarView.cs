// Stand-in for DevExpress (Xpf.Editors.DateNavigator DateNavigatorCalendarView): which page the date
// navigator shows. Years is the page of years, the same page as Decade.
namespace DevExpress.Xpf.Editors.DateNavigator
{
    public enum DateNavigatorCalendarView
    {
        Month,
        Year,
        Decade,
        Years = Decade
    }
}
