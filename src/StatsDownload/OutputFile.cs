/*
 * Writes CSV records to files and keeps one open writer per resolved path for the whole run. Each
 * instance stands for one record. Its folder, file name, header and data are computed on first use
 * from the run's arguments, the instance and the resource extension, and then cached. The static
 * WriteData opens a writer the first time a path appears, optionally writes a header and then
 * writes the record. CloseTextWriter disposes all writers at the end of Exec1.Run.
 */
using System;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using System.IO;
using TextWriter = lorrevia.com.Bridge.Common.TextWriter;

namespace StatsDownload
{
    /// <summary>
    /// 出力ファイル管理クラス
    /// </summary>
    public class OutputFile
    {
        /// <summary>
        /// TextWriter情報
        /// </summary>
        private static Dictionary<string, TextWriter> s_TextWriterDictionary;

        /// <summary>
        /// レコードデータを出力
        /// </summary>
        /// <param name="inOutputFile"></param>
        public static void WriteData(OutputFile inOutputFile)
        {
            // TextWriterが未作成の場合
            if (s_TextWriterDictionary == null)
            {
                // Created on the first write, so CloseTextWriter must cope with no record ever
                // having been written.
                s_TextWriterDictionary = new Dictionary<string, TextWriter>();
            }

            // Paths are compared in lower case, so patterns that differ only in letter case share
            // one writer.
            string tFilePath = inOutputFile.FilePath.ToLower();

            // 出力先ファイルのTextWriterが作成されていなければ作成
            TextWriter tTextWriter;
            if (s_TextWriterDictionary.ContainsKey(tFilePath))
            {
                tTextWriter = s_TextWriterDictionary[tFilePath];
            }
            else
            {
                // The first record for a path opens the file and decides on the header; later
                // records for the same path only add data.
                tTextWriter = doGetTextWriter(inOutputFile);
                s_TextWriterDictionary.Add(tFilePath, tTextWriter);
            }

            // TextWriterに情報を出力
            tTextWriter.Write(inOutputFile.RecordData.CSV.Plain);
        }

        /// <summary>
        /// 出力先ファイルのTextWriterを取得
        /// </summary>
        /// <param name="inOutputFile"></param>
        /// <returns></returns>
        static TextWriter doGetTextWriter(OutputFile inOutputFile)
        {
            // フォルダが存在しない場合は作成
            if (!Directory.Exists(inOutputFile.FolderPath))
            {
                // CreateDirectory also creates any missing parent folders, so a multi-level
                // pattern needs no extra steps.
                Directory.CreateDirectory(inOutputFile.FolderPath);
            }

            bool tWriteHeader = false;
            // A header is written only when -h is true, and then only when the file starts empty:
            // in Create mode, or in Append mode when the file did not exist yet.
            if (inOutputFile.Exec1.Exec1Arguments.WriteHeader)
            {
                if (inOutputFile.Exec1.Exec1Arguments.FileMode == FileModeCode.Create)
                {
                    // 新規のため出力
                    tWriteHeader = true;
                }
                else if (!System.IO.File.Exists(inOutputFile.FilePath))
                {
                    // 新規のため出力
                    tWriteHeader = true;
                }
            }
            // Opened with FileShare.ReadWrite, using the mode from -fm and the encoding from -fe.
            TextWriter tTextWriter = new TextWriter(inOutputFile.FilePath,
                FileShare.ReadWrite, inOutputFile.Exec1.Exec1Arguments.TextMode, inOutputFile.Exec1.Exec1Arguments.TextEncoding);
            if (tWriteHeader)
            {
                tTextWriter.Write(inOutputFile.RecordHeader.CSV.Plain);
            }

            return tTextWriter;
        }

        /// <summary>
        /// TextWriterをクローズ
        /// </summary>
        public static void CloseTextWriter()
        {
            // TextWriterが未作成の場合
            if (s_TextWriterDictionary == null)
            {
                return;
            }

            foreach (KeyValuePair<string, TextWriter> tKeyValuePair in s_TextWriterDictionary)
            {
                // Disposes every writer opened during the run.
                tKeyValuePair.Value.Dispose();
            }
        }

        // メンバー変数用
        string m_FolderPath;
        string m_FileName;
        RecordHeader m_RecordHeader;
        RecordData m_RecordData;

        /// <summary>
        /// Exec1メインクラス
        /// </summary>
        public Exec1 Exec1 { get; private set; }
        /// <summary>
        /// Instance情報
        /// </summary>
        public JsonInstance JsonInstance { get; private set; }
        /// <summary>
        /// ResourceExtension情報
        /// </summary>
        public JsonResourceExtension JsonResourceExtension { get; private set; }
        /// <summary>
        /// フォルダパス
        /// </summary>
        public string FolderPath
        {
            get
            {
                if (m_FolderPath == null)
                {
                    // Computed once for each record and cached; FilePath combines it with the file
                    // name.
                    m_FolderPath = this.Exec1.Exec1Arguments.GetFolderPath(this.JsonInstance.InstanceID, this.JsonResourceExtension.MonitorType);
                }

                return m_FolderPath;
            }
        }
        /// <summary>
        /// ファイル名
        /// </summary>
        public string FileName
        {
            get
            {
                if (m_FileName == null)
                {
                    m_FileName = this.Exec1.Exec1Arguments.GetFileName(this.JsonInstance.InstanceID, this.JsonResourceExtension.MonitorType);
                }
                return m_FileName;
            }
        }
        /// <summary>
        /// ファイルパス
        /// </summary>
        public string FilePath
        {
            get
            {
                return System.IO.Path.Combine(this.FolderPath, this.FileName);
            }
        }
        /// <summary>
        /// レコードヘッダ情報
        /// </summary>
        public RecordHeader RecordHeader
        {
            get
            {
                if (m_RecordHeader == null)
                {
                    // The header uses the same monitor type as the data, so both have the same
                    // column count.
                    m_RecordHeader = new RecordHeader(this.Exec1, this.JsonResourceExtension.MonitorType);
                }
                return m_RecordHeader;
            }
        }
        /// <summary>
        /// レコードデータ情報
        /// </summary>
        public RecordData RecordData
        {
            get
            {
                if (m_RecordData == null)
                {
                    // Built on first access, which happens when WriteData reads it.
                    m_RecordData = new RecordData(this.Exec1, this.JsonInstance, this.JsonResourceExtension);
                }
                return m_RecordData;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inExec1"></param>
        /// <param name="inJsonInstance"></param>
        /// <param name="inJsonResourceExtension"></param>
        public OutputFile(Exec1 inExec1, JsonInstance inJsonInstance, JsonResourceExtension inJsonResourceExtension)
        {
            this.Exec1 = inExec1;
            this.JsonInstance = inJsonInstance;
            this.JsonResourceExtension = inJsonResourceExtension;
        }
    }
}
