/*
 * Declares five log severity names with implicit values 0 through 4.
 */
namespace SM5UpdateProgram
{
    /// <summary>
    /// Reordering or inserting members changes the numeric value of later members.
    /// </summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }
}
