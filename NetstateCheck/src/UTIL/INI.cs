namespace NetstateCheck.UTIL
{
    /// <summary>
    /// The name MainWindow uses for the one INI reader and writer, TelriTix.INI.
    /// </summary>
    public class INI : TelriTix.INI
    {
        public INI(string strName) : base(strName)
        {
        }
    }
}
