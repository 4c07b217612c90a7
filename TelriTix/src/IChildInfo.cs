using System.Windows;

namespace TelriTix
{
    /// <summary>
    /// A panel that can tell where it places each item, realized or not.
    /// </summary>
    public interface IChildInfo
    {
        Rect GetChildRect(int itemIndex);
    }
}
