namespace StatsDownload
{
    /// <summary>
    /// データの単位(-dで決まる)
    /// </summary>
    public enum DataTypeCode
    {
        /// <summary>
        /// 1日分の時間単位
        /// </summary>
        Hour,
        /// <summary>
        /// 1か月分の日単位(-dの日が00)
        /// </summary>
        Date,
    }
}
