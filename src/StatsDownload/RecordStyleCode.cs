namespace StatsDownload
{
    /// <summary>
    /// レコード形式(-r)
    /// </summary>
    public enum RecordStyleCode
    {
        /// <summary>
        /// 標準(プレフィックス10列)
        /// </summary>
        Standard,
        /// <summary>
        /// 簡易(プレフィックス4列)
        /// </summary>
        Simple,
    }
}
