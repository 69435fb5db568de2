namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Confirmation state of a message; the numbers are written to CSV files.
    /// </summary>
    public enum MessageStatusCode
    {
        UnConfirmed = 100,
        Confirmed = 200,
        MonitorExcepted = 300,
    }
}
