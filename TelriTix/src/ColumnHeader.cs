/*
 * Holds one column's name, data text and width, which starts at 18.
 */
namespace TelriTix
{
    internal class ColumnHeader
    {
        public string name;
        public string data;
        public int width = 18;
    }
}
