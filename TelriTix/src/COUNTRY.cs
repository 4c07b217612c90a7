namespace TelriTix
{
    /// <summary>
    /// Mode argument of ProgressWindow: NONE is the plain waiting mode 0.
    /// </summary>
    public enum COUNTRY
    {
        NONE = 0
    }
}
