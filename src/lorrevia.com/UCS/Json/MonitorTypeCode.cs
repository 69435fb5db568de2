namespace lorrevia.com.UCS.Json
{
    /// <summary>
    /// Kind of monitor. The numbers are written to CSV files and the names to file names.
    /// </summary>
    public enum MonitorTypeCode
    {
        CPUBusy = 100,
        PhysicalMemory = 110,
        VirtualMemory = 120,
        DiskBusy = 200,
        DiskSpace = 210,
        Network = 300,
        DBSpace = 400,
        DBQuery = 410,
        EndPoint_HTTP = 500,
        EndPoint_Ping = 510,
        EndPoint_TCPPort = 520,
        Custom = 900,
    }
}
