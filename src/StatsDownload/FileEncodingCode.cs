namespace StatsDownload
{
    /// <summary>
    /// 出力ファイルの文字コード(-fe)
    /// </summary>
    public enum FileEncodingCode
    {
        /// <summary>
        /// UTF-8
        /// </summary>
        UTF8,
        /// <summary>
        /// Shift_JIS
        /// </summary>
        SJIS,
    }
}
