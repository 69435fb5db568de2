namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Constants of the UCS system.
    /// </summary>
    public static class UCSEnvironments
    {
        public static string SystemCD { get { return "UCS"; } }
    }
}
