namespace TelriTix
{
    /// <summary>
    /// Kind of a medium: newspaper, online or broadcast.
    /// </summary>
    public enum MediaType
    {
        Paper,
        Online,
        AirNews
    }
}
