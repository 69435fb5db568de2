namespace StatsDownload
{
    /// <summary>
    /// 出力ファイルの書込み方法(-fm)
    /// </summary>
    public enum FileModeCode
    {
        /// <summary>
        /// 新規作成(既存ファイルは置換え)
        /// </summary>
        Create,
        /// <summary>
        /// 追記
        /// </summary>
        Append,
    }
}
