namespace StatsDownload
{
    /// <summary>
    /// ヘッダの言語(-l)
    /// </summary>
    public enum LanguageCode
    {
        /// <summary>
        /// 英語
        /// </summary>
        en,
        /// <summary>
        /// 日本語
        /// </summary>
        ja,
    }
}
