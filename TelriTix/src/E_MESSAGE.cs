namespace TelriTix
{
    /// <summary>
    /// Messages for a ProgressWindow on its own thread: 0x0400 shuts its dispatcher down,
    /// 0x0402 pulses its Tag so the waiting thread goes on.
    /// </summary>
    public enum E_MESSAGE : uint
    {
        CLOSE_WINODOW = 0x0400,
        MOVE_WINODOW_CENTER = 0x0402
    }
}
