namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Kind of message; the numbers are written to CSV files.
    /// </summary>
    public enum MessageTypeCode
    {
        Monitor_Information = 100,
        Monitor_Warning = 200,
        Monitor_Error = 300,
        Monitor_Critical = 400,
        Monitor_Debug = 500,
    }
}
