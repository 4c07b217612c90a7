// Stand-in for DevExpress.Spreadsheet.Margins (DevExpress Spreadsheet, not served by a registry).
// Page margins, taken in the workbook's unit at the time each is set.
namespace DevExpress.Spreadsheet
{
    /// <summary>
    /// Margins here has setters only, each turning the value from the workbook's current unit into
    /// points when it is set; the real Margins can also be read back.
    /// </summary>
    public class Margins
    {
        private readonly Workbook workbook;

        internal Margins(Workbook workbook)
        {
            this.workbook = workbook;
            LeftPoints = RightPoints = 0.7 * 72;
            TopPoints = BottomPoints = 0.75 * 72;
            HeaderPoints = FooterPoints = 0.3 * 72;
        }

        internal double LeftPoints { get; private set; }

        internal double TopPoints { get; private set; }

        internal double RightPoints { get; private set; }

        internal double BottomPoints { get; private set; }

        internal double HeaderPoints { get; private set; }

        internal double FooterPoints { get; private set; }

        public float Left
        {
            set { LeftPoints = Units.ToPoints(value, workbook.Unit); }
        }

        public float Top
        {
            set { TopPoints = Units.ToPoints(value, workbook.Unit); }
        }

        public float Right
        {
            set { RightPoints = Units.ToPoints(value, workbook.Unit); }
        }

        public float Bottom
        {
            set { BottomPoints = Units.ToPoints(value, workbook.Unit); }
        }

        public float Header
        {
            set { HeaderPoints = Units.ToPoints(value, workbook.Unit); }
        }

        public float Footer
        {
            set { FooterPoints = Units.ToPoints(value, workbook.Unit); }
        }
    }
}
