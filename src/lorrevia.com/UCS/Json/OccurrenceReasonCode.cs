namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Why a message was made; the numbers are written to CSV files.
    /// </summary>
    public enum OccurrenceReasonCode
    {
        Occurred = 100,
        Recovered = 200,
        Sent = 300,
    }
}
