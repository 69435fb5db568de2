/*
 * Loads notification message records, either from a remote service through a progress dialog or
 * from a CSV file, and keeps them in one array. It shows the records that pass the current
 * selection condition in a list view, with status-bar counts and sorting by column. doShowMessages
 * is the central redraw. Open, import, condition, refresh and confirm all end in it, and it
 * rebuilds every row from the array and resets menu states, titles and labels. Refresh, condition
 * and confirm save the selected message ID first and reselect it afterwards, because the redraw
 * replaces every list item. Confirming sends message IDs in a REST PUT and then marks the same
 * record objects as confirmed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Rest;
using lorrevia.com.UCS.Relay.Common;
using TextReader = lorrevia.com.Bridge.Common.TextReader;
using TextWriter = lorrevia.com.Bridge.Common.TextWriter;

namespace UCSLogViewer1
{
    public partial class LogViewerMainForm : FormBase
    {
        /// <summary>
        /// Holds the designer title captured in the constructor; doShowMessages builds the window
        /// title as owner code plus this value, so owner codes do not pile up across reloads.
        /// </summary>
        private String m_1stFormTitle;

        // コマンド引数
        private MyArguments m_MyArguments;

        // リレー接続情報設定
        private FormRelaySetting m_FormRelaySetting;

        // ロギング範囲指定
        private FormSelectNotification m_FormSelectNotification;

        // 表示抽出条件
        private LogSelectConditionForm m_LogSelectConditionForm;

        // インポート
        private Boolean m_Import;

        // ログレコード配列( APIモード or インポートモード時、ここに入ってるよ)
        private CSVMessageRecord[] m_CSVMessageRecords;

        // ソート状態
        private int m_CurrentColumn;
        /// <summary>
        /// Sort state used by listView1_ColumnClick: a column index into the six designer columns
        /// and its direction; doShowMessages(true) resets it to column 1 ascending without
        /// installing a sorter.
        /// </summary>
        private SortOrder m_CurrentSortOrder;

        // 再描画をまたぐ場合に退避するメッセージID
        private String m_MessageID;

        /// <summary>
        /// Exposes the relay and notification dialogs created in the Shown handler; both are null
        /// until that handler has run.
        /// </summary>
        public FormRelaySetting FormRelaySetting { get { return m_FormRelaySetting; } }
        public FormSelectNotification FormSelectNotification { get { return m_FormSelectNotification; } }

        /// <summary>
        /// True after a CSV import and false after a service load (m_Import); while true, Refresh,
        /// Confirm and Confirm All stay disabled and the status bar reads "Import Mode".
        /// </summary>
        public bool Import
        {
            get { return m_Import; }
        }

        /// <summary>
        /// The menus that need loaded data start disabled here and are enabled later by
        /// doShowMessages, doEditStatusLabel2 and selection changes.
        /// </summary>
        public LogViewerMainForm(String inApplicationCD, ResourceBase inResourceBase) : base(inApplicationCD, inResourceBase)
        {
            // The splash form is disposed by the using block even if initialization throws.
            using (SplashForm formSplash = new SplashForm())
            {
                this.InitializeComponent();

                // Refresh forces the splash to paint right away, since the UI thread stays busy
                // until the sleep below ends.
                formSplash.Show();
                formSplash.Refresh();
                this.menuProperty.Enabled = false;
                this.menuExport.Enabled = false;
                this.menuRefresh.Enabled = false;
                this.menuSelectCondition.Enabled = false;
                this.menuConfirm.Enabled = false;
                this.menuConfirmAll.Enabled = false;
                // File dialogs open in the application's log folder by default; the import dialog
                // sets RestoreDirectory, so it returns here after each use.
                this.openFileDialog1.InitialDirectory = BRGEnvironments.GetLogFolderPath();
                this.m_1stFormTitle = this.Text;
                // Keeps the splash on screen for at least one second after the form components are
                // built.
                System.Threading.Thread.Sleep(1000);
                formSplash.Close();
            }
        }
        // フォームの起動処理
        private void LogViewerMainForm_Shown(Object sender, EventArgs e)
        {
            // Runs once when the form first appears; any failure in this setup shows the exception
            // and closes the main form.
            this.SetCursorWait();
            try
            {
                // The arguments object must exist before the relay form is created, because
                // doLoadRelaySetting reads its INIRelayENV.
                this.m_MyArguments = new MyArguments();

                // doLoadRelaySetting is passed as a delegate, so the relay form takes its
                // environment from the parsed command-line arguments.
                this.m_FormRelaySetting = new FormRelaySetting(this.doLoadRelaySetting);
                this.m_FormRelaySetting.SetDialog();
                // The relay dialog is shown only when the stored setting fails CheckSetting;
                // cancelling it closes the main form.
                if (!this.m_FormRelaySetting.INIRelayENV.CheckSetting())
                {
                    if (this.m_FormRelaySetting.ShowDialog(this) == DialogResult.Cancel)
                    {
                        base.Close();
                    }
                }

                // The notification dialog receives this form; its CSVMessageHeader is later read
                // for the owner code, the time range and the REST path.
                this.m_FormSelectNotification = new FormSelectNotification(this);
                this.m_LogSelectConditionForm = new LogSelectConditionForm();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
                base.Close();
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// The setter is private; while true, doEditStatusLabel2 keeps both confirm menus disabled
        /// and leaves out the unconfirmed count.
        /// </summary>
        public bool InUserRole
        {
            get; private set;
        }

        // リレー接続情報設定ロード時の処理
        private void doLoadRelaySetting(FormRelaySetting inFormRelaySetting)
        {
            // Overwrites the relay form's environment with the one from the parsed arguments.
            inFormRelaySetting.INIRelayENV = this.m_MyArguments.INIRelayENV;
        }

        #region 一覧選択時の処理
        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // Property is enabled only while at least one row is selected; double-click and
                // the context menu reach the same handler regardless.
                if (this.listView1.SelectedItems.Count == 0)
                {
                    this.menuProperty.Enabled = false;
                }
                else
                {
                    this.menuProperty.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        private void listView1_KeyDown(object sender, KeyEventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // Enter opens a property window for every selected row, as the Property menu does.
                if (e.KeyCode == Keys.Return)
                {
                    this.doOpenProperty();
                }
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }
        #endregion

        #region 「開く」メニューデータ表示
        private void menuOpen_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // Cancelling the notification dialog leaves the current records, filter and list
                // unchanged.
                if (this.m_FormSelectNotification.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                // Re-applies the wait cursor after the modal dialog has closed.
                this.SetCursorWait();

                // A fresh condition form drops any earlier filter, so every newly loaded record is
                // shown.
                this.m_LogSelectConditionForm = new LogSelectConditionForm();

                // When loading is cancelled or stopped, the previous records stay in place and the
                // list is not redrawn.
                if (!this.doLoadMessage())
                {
                    return;
                }
                this.doShowMessages(true);
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// Returns true when m_CSVMessageRecords has been replaced, and false when the user
        /// cancelled or stopped the progress dialog, in which case the old records and m_Import are
        /// unchanged.
        /// </summary>
        private Boolean doLoadMessage()
        {
            // With no target owner code nothing is fetched and the record array becomes empty,
            // which later disables Export and Select Condition.
            if( String.IsNullOrEmpty(this.m_FormSelectNotification.CSVMessageHeader.TargetOwnerCD) )
            {
                this.m_CSVMessageRecords = new CSVMessageRecord[0];
            }
            else
            {
                using (FormProgress2 frmProgress = new FormProgress2(this))
                {
                    // Any result other than OK from the progress dialog counts as a cancel.
                    if (frmProgress.ShowDialog(this) != DialogResult.OK)
                    {
                        return false;
                    }

                    // 途中で停止した場合はnullが返ってくる
                    if (frmProgress.CSVMessageRecords == null)
                    {
                        return false;
                    }

                    this.m_CSVMessageRecords = frmProgress.CSVMessageRecords;
                }
            }
            // Reaching this line means the data came from the service, so the form leaves import
            // mode.
            this.m_Import = false;

            return true;
        }

        /// <summary>
        /// Rebuilds the list from m_CSVMessageRecords through the current condition form. Open
        /// property windows are closed first because they are matched to rows by ListViewItem
        /// reference, and Items.Clear replaces every row. Pass true to drop the sorter and reset
        /// the sort state, or false to keep the current ListViewItemSorter so new rows come in
        /// sorted.
        /// </summary>
        private void doShowMessages(Boolean inSortClear)
        {
            // 起動している参照画面を終了する
            this.CloseAllChildForms();

            this.SetCursorWait();
            // Export and Select Condition depend only on the total record count, not on how many
            // rows pass the filter.
            if (this.m_CSVMessageRecords.Length == 0)
            {
                this.menuExport.Enabled = false;
                this.menuSelectCondition.Enabled = false;
            }
            else
            {
                this.menuSelectCondition.Enabled = true;
                this.menuExport.Enabled = true;
            }
            // Refresh redraws from the in-memory array and is offered only in service mode.
            if (this.m_Import)
            {
                this.menuRefresh.Enabled = false;
            }
            else
            {
                this.menuRefresh.Enabled = true;
            }
            this.toolStripStatusLabel2.Text = String.Empty;
            // For example, owner code "A01" gives the title "A01 " followed by the saved designer
            // title.
            this.Text = m_FormSelectNotification.CSVMessageHeader.TargetOwnerCD + " " + m_1stFormTitle;
            this.menuProperty.Enabled = false;

            // 再描画スタート
            this.listView1.BeginUpdate();
            try
            {
                // 一覧をすべて削除する。
                this.listView1.Items.Clear();

                // 1行ごとにItemを追加する
                if (inSortClear)
                {
                    // With the sorter set to null, rows keep array order, but the state says
                    // column 1 ascending. The first click on the Create Time header therefore
                    // switches it to descending.
                    this.listView1.ListViewItemSorter = null;
                    this.m_CurrentColumn = 1;                                               // 送信時刻
                    this.m_CurrentSortOrder = SortOrder.Ascending;
                }

                foreach (CSVMessageRecord record in this.m_CSVMessageRecords)
                {
                    // Only records accepted by LogSelect become rows; the rest stay in the array
                    // and are still counted as the total in doEditStatusLabel2.
                    if (this.m_LogSelectConditionForm.LogSelect(record))
                    {
                        this.listView1.Items.Add(this.doGetLine(record));
                    }
                }
                StringBuilder sb = new StringBuilder();
                sb.Append("[");
                sb.Append(this.m_FormSelectNotification.CSVMessageHeader.TargetOwnerCD);
                sb.Append("] [");
                // Shows the header's time range as "[owner] [from-to]", formatted by
                // ToDisplayDateTime(true) in the same way as the Create Time column.
                sb.Append(this.m_FormSelectNotification.CSVMessageHeader.TargetFromTime_UTC.ToDisplayDateTime(true));
                sb.Append("-");
                sb.Append(this.m_FormSelectNotification.CSVMessageHeader.TargetToTime_UTC.ToDisplayDateTime(true));
                sb.Append("]");
                this.toolStripStatusLabel1.Text = sb.ToString();

                this.doEditStatusLabel2();
                // The mode label depends only on m_Import, which doLoadMessage or menuImport_Click
                // sets before calling here.
                if (this.m_Import)
                {
                    this.toolStripStatusLabel3.Text = "Import Mode";
                }
                else
                {
                    this.toolStripStatusLabel3.Text = "API Mode";
                }
            }
            finally
            {
                this.listView1.EndUpdate();
            }

        }

        /// <summary>
        /// Counts visible rows and unconfirmed visible rows and writes them to the second status
        /// label. For example, 1234 visible out of 5000 with 12 unconfirmed gives "[Message 1,234 /
        /// 5,000] [Unconfirm Message 12]". This method is the only place that enables the confirm
        /// menus.
        /// </summary>
        private void doEditStatusLabel2()
        {
            int nViewCount = 0;
            int nCount = 0;
            foreach (ListViewItem item in this.listView1.Items)
            {
                ++nViewCount;
                CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                if (record.MessageStatus == MessageStatusCode.UnConfirmed)
                {
                    ++nCount;
                }
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("[Message ");
            sb.Append(nViewCount.ToString("#,##0"));
            // The " / total" part appears only while the filter hides at least one record; with
            // all 5000 shown the label is just "[Message 5,000]".
            if (nViewCount != this.m_CSVMessageRecords.Length)
            {
                sb.Append(" / ");
                sb.Append(this.m_CSVMessageRecords.Length.ToString("#,##0"));
            }
            // Both confirm menus are cleared first, so they stay disabled unless the checks below
            // pass.
            this.menuConfirm.Enabled = false;
            this.menuConfirmAll.Enabled = false;
            // The unconfirmed count and the confirm menus need at least one visible unconfirmed
            // row and InUserRole false; in import mode the count is still shown but the menus stay
            // disabled.
            if (!this.InUserRole && nCount != 0 )
            {
                if (!this.m_Import)
                {
                    this.menuConfirm.Enabled = true;
                    this.menuConfirmAll.Enabled = true;
                }
                sb.Append("] [Unconfirm Message ");
                sb.Append(nCount.ToString("#,##0"));
            }
            sb.Append("]");
            this.toolStripStatusLabel2.Text = sb.ToString();
        }
        /// <summary>
        /// Subitem order must match the six designer columns (type, create time, node, monitor
        /// type, message code, subject). The record goes in Tag, and sorting, export, confirm and
        /// selection restore all cast Tag back to CSVMessageRecord.
        /// </summary>
        private ListViewItem doGetLine(CSVMessageRecord inCSVMessageRecord)
        {
            ListViewItem listViewItem = new ListViewItem();
            {
                listViewItem.SubItems[0].Text = GetMessageTypeString(inCSVMessageRecord);
                listViewItem.ImageIndex = this.doGetImageIndex(inCSVMessageRecord);
                listViewItem.SubItems.Add(inCSVMessageRecord.CreateTime.ToDisplayDateTime(true));
                listViewItem.SubItems.Add(inCSVMessageRecord.NodeCD);
                listViewItem.SubItems.Add(inCSVMessageRecord.MonitorType.ToString());
                listViewItem.SubItems.Add(inCSVMessageRecord.MessageCD);
                listViewItem.SubItems.Add(inCSVMessageRecord.Subject);
                listViewItem.Tag = inCSVMessageRecord;
            }

            return listViewItem;
        }

        /// <summary>
        /// The message type name gets a suffix for two statuses: an unconfirmed warning reads
        /// "Monitor_Warning(Unconfirmed)", an excepted one "Monitor_Warning(Excepted)", and any
        /// other status adds nothing.
        /// </summary>
        public static string GetMessageTypeString( CSVMessageRecord inCSVMessageRecord)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(inCSVMessageRecord.MessageType.ToString());
            if( inCSVMessageRecord.MessageStatus == MessageStatusCode.UnConfirmed)
            {
                sb.Append("(Unconfirmed)");
            }
            else if (inCSVMessageRecord.MessageStatus == MessageStatusCode.MonitorExcepted)
            {
                sb.Append("(Excepted)");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Picks the row icon from imageList1. Monitor_Information gives 0, Monitor_Warning gives
        /// 1, and every other message type gives 2; column 0 sorting orders rows by this index
        /// first.
        /// </summary>
        private int doGetImageIndex( CSVMessageRecord inCSVMessageRecord)
        {
            if (inCSVMessageRecord.MessageType == MessageTypeCode.Monitor_Information)
            {
                return 0;
            }
            else if (inCSVMessageRecord.MessageType == MessageTypeCode.Monitor_Warning)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        #endregion

        #region 明細表示
        private void menuProperty_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                 this.doOpenProperty();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// Only the first selected row's window is activated, so the focus ends up there; the other
        /// rows get their windows without being brought to the front.
        /// </summary>
        private void doOpenProperty()
        {
            if (this.listView1.SelectedItems.Count == 0)
            {
                return;
            }

            Boolean bFirst = true;
            foreach (ListViewItem item in this.listView1.SelectedItems)
            {
                this.doShowProperty(item, bFirst);
                bFirst = false;
            }
        }

        /// <summary>
        /// Each row gets at most one property window. A window already open for the same
        /// ListViewItem is reused, and is activated only when inActivate is true.
        /// </summary>
        private void doShowProperty(ListViewItem inListViewItem, Boolean inActivate)
        {
            // 起動いているかどうかを調査する
            foreach (Form viewForm in this.OwnedForms)
            {
                // Every form owned by this one is expected to be a LogRecordPropertyViewForm,
                // because the cast is unchecked.
                LogRecordPropertyViewForm propertyForm = (LogRecordPropertyViewForm)viewForm;
                if (inListViewItem == propertyForm.ListViewItem)
                {
                    if (inActivate) { propertyForm.Activate(); }
                    return;
                }
            }

            // Shown modeless with this form as owner, which puts it in OwnedForms for the
            // duplicate check above and for CloseAllChildForms.
            LogRecordPropertyViewForm child
                = new LogRecordPropertyViewForm(this, inListViewItem);
            child.Show(this);
        }
        #endregion

        #region 明細表示閉じる
        private void menuCloseAllChildForms_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // 起動している参照画面を終了する
                this.CloseAllChildForms();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        private void CloseAllChildForms()
        {
            // Closes every owned form; doShowMessages relies on this before clearing the list, so
            // no window keeps a discarded row.
            foreach (Form viewForm in this.OwnedForms)
            {
                viewForm.Close();
            }
        }
        #endregion

        #region 抽出条件
        private void menuSelectCondition_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // The condition form is kept between uses, so the dialog reopens with the last
                // condition; Open and Import replace it with a fresh one.
                if (this.m_LogSelectConditionForm.ShowDialog(this) == DialogResult.Cancel)
                {
                    return;
                }

                this.SetCursorWait();
                // Saving the ID before the redraw and reselecting it afterwards keeps the selected
                // message in place across the filter change, if it still passes the filter.
                this.doSaveMessageID();
                this.doShowMessages(false);
                this.doLoadMessageID();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }
        #endregion

        #region インポート
        private void menuImport_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // Clearing FileName keeps the designer default "openFileDialog1" out of the
                // dialog's name box.
                this.openFileDialog1.FileName = "";
                this.openFileDialog1.Filter = "Import File(*.csv)|*.csv|All files (*.*)|*.*";
                this.openFileDialog1.FilterIndex = 1;
                this.openFileDialog1.RestoreDirectory = true;
                this.openFileDialog1.Title = "Select Import File";

                if (this.openFileDialog1.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }

                this.SetCursorWait();

                // doImportCSV assigns its results only after the whole file has been read, so a
                // failed import leaves the earlier records and header in place.
                this.doImportCSV(this.openFileDialog1.FileName);
                // Import mode is set only after a successful read; UserException, such as an empty
                // file, is shown as message 1301 and leaves the mode unchanged.
                this.m_Import = true;
                // A fresh condition form shows every imported record, and passing true to
                // doShowMessages resets the sort.
                this.m_LogSelectConditionForm = new LogSelectConditionForm();
                this.doShowMessages(true);
            }
            catch (UserException ex)
            {
                base.ErrorMessage(1301, ex.Message);
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// Reads a UTF-8 CSV in which the first line is the header and each further line is one
        /// record. A file with only a header gives an empty record array; a file with no lines
        /// throws UserException.
        /// </summary>
        private void doImportCSV(String inCSVPath)
        {
            using (TextReader reader = new TextReader(inCSVPath, FileShare.Read, Encoding.UTF8))
            {
                if (!reader.Read())
                {
                    // レコードなし
                    throw new UserException("1st Record Not Found");
                }

                // ヘッダは別扱い
                CSVMessageHeader header = new CSVMessageHeader(reader.Line);
                // Records are read into a list first, so a failure partway through leaves
                // m_CSVMessageRecords untouched.
                List<CSVMessageRecord> list = new List<CSVMessageRecord>();
                while (reader.Read())
                {
                    list.Add(new CSVMessageRecord(reader.Line));
                }
                // The imported header replaces the notification dialog's header, so the title, the
                // status range, the REST owner path and later exports all use it.
                this.m_FormSelectNotification.CSVMessageHeader = header;
                this.m_CSVMessageRecords = list.ToArray();
            }
        }
        #endregion

        #region エクスポート
        /// <summary>
        /// 全データ
        /// </summary>
        private void menuExport_AllData_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // A null path means the save dialog was cancelled and nothing is written.
                var csvPath = this.doGetExportFilePath();
                if( csvPath==null )
                {
                    return;
                }

                // Writes every loaded record, including those the current filter hides.
                this.doSaveCSV_AllData(csvPath);
                this.InformationMessage(1201);
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// 表示データ
        /// </summary>
        private void menuExport_ViewData_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                var csvPath = this.doGetExportFilePath();
                if (csvPath == null)
                {
                    return;
                }

                // Re-applies the wait cursor after the save dialog has closed.
                this.SetCursorWait();
                // Writes only the rows now in the list, in their displayed sort order.
                this.doSaveCSV_ViewData(csvPath);
                this.InformationMessage(1201);
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// Returns null on cancel; otherwise passes the chosen path through
        /// UniversalName.GetUniversalFileName. The dialog asks before overwriting an existing file,
        /// and the writers then truncate it with FileMode.Create.
        /// </summary>
        private String doGetExportFilePath()
        {
            this.saveFileDialog1.FileName = "";
            this.saveFileDialog1.Title = "Select Export File";
            this.saveFileDialog1.AddExtension = true;
            // CheckFileExists is false so a new file name can be chosen; CheckPathExists still
            // requires the folder to exist.
            this.saveFileDialog1.CheckFileExists = false;
            this.saveFileDialog1.CheckPathExists = true;
            this.saveFileDialog1.CreatePrompt = false;
            this.saveFileDialog1.DefaultExt = "csv";
            this.saveFileDialog1.Filter = "CSV File (*.csv)|*.csv";
            this.saveFileDialog1.FilterIndex = 1;
            this.saveFileDialog1.OverwritePrompt = true;
            this.saveFileDialog1.RestoreDirectory = true;
            this.saveFileDialog1.ValidateNames = true;
            if (this.saveFileDialog1.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }
            return UniversalName.GetUniversalFileName(this.saveFileDialog1.FileName);
        }

        /// <summary>
        /// Output starts with the header line, followed by each record's CSVString in array order,
        /// which matches the layout doImportCSV reads back.
        /// </summary>
        private void doSaveCSV_AllData(String inCSVPath)
        {
            using ( TextWriter writer = new TextWriter(inCSVPath, FileShare.Read, FileMode.Create, Encoding.UTF8))
            {
                writer.Write(this.m_FormSelectNotification.CSVMessageHeader.CSVString);
                foreach (CSVMessageRecord record in this.m_CSVMessageRecords)
                {
                    writer.Write(record.CSVString);
                }
            }
        }

        /// <summary>
        /// Uses the same header as the full export, but takes records from the list items' Tag, so
        /// only filtered rows are written.
        /// </summary>
        private void doSaveCSV_ViewData(String inCSVPath)
        {
            using (TextWriter writer = new TextWriter(inCSVPath, FileShare.Read, FileMode.Create, Encoding.UTF8))
            {
                writer.Write(this.m_FormSelectNotification.CSVMessageHeader.CSVString);
                foreach (ListViewItem item in this.listView1.Items)
                {
                    CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                    writer.Write(record.CSVString);
                }
            }
        }
        #endregion

        #region 終了メニュー
        private void menuExit_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                base.Close();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }
        #endregion

        #region ソート
        private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the column already sorted flips the direction; clicking another column
            // sorts it ascending.
            if (this.m_CurrentColumn == e.Column)
            {
                if (this.m_CurrentSortOrder == SortOrder.Ascending)
                {
                    this.m_CurrentSortOrder = SortOrder.Descending;
                }
                else
                {
                    this.m_CurrentSortOrder = SortOrder.Ascending;
                }
            }
            else
            {
                this.m_CurrentColumn = e.Column;
                this.m_CurrentSortOrder = SortOrder.Ascending;
            }
            // A new sorter object is assigned on each click; assigning ListViewItemSorter makes
            // the list re-sort immediately.
            this.listView1.ListViewItemSorter = new ListViewItemComparer(this.m_CurrentColumn, this.m_CurrentSortOrder);

            // 選択を行を再表示する
            if (this.listView1.SelectedItems.Count > 0)
            {
                // Scrolls so the first selected row stays in view after reordering.
                this.listView1.SelectedItems[0].EnsureVisible();
            }
        }

        /// <summary>
        /// Compares two rows for a given column. Descending order is produced by swapping the two
        /// arguments, not by negating the result. Every compared item must carry a CSVMessageRecord
        /// in Tag.
        /// </summary>
        class ListViewItemComparer : System.Collections.IComparer
        {
            private int m_Col;
            private SortOrder m_SortOrder;
            public ListViewItemComparer(int inColumn, SortOrder inSortOrder)
            {
                this.m_Col = inColumn;
                this.m_SortOrder = inSortOrder;
            }

            /// <summary>xとy を比較し、比較値を返す</summary>
            public int Compare(Object x, Object y)
            {
                ListViewItem item1;
                ListViewItem item2;
                // With x and y swapped for descending, each branch below can be written as an
                // ascending comparison.
                if (m_SortOrder == SortOrder.Ascending)
                {
                    item1 = (ListViewItem)x;
                    item2 = (ListViewItem)y;
                }
                else{
                    item1 = (ListViewItem)y;
                    item2 = (ListViewItem)x;
                }
                CSVMessageRecord record1 = (CSVMessageRecord)item1.Tag;
                CSVMessageRecord record2 = (CSVMessageRecord)item2.Tag;
                if (this.m_Col == 0)
                {
                    // Column 0 orders by icon index first (information 0, warning 1, others 2),
                    // then by the displayed type text. An unconfirmed warning and a confirmed
                    // warning therefore differ only in their text.
                    int n = item1.ImageIndex - item2.ImageIndex;
                    if (n != 0)
                    {
                        return n;
                    }
                    return String.Compare(item1.SubItems[m_Col].Text, item2.SubItems[m_Col].Text);
                }
                else if( this.m_Col == 1)
                {
                    // Column 1 compares the underlying DateTime rather than the display string, so
                    // ordering does not depend on the display format.
                    int n =
                        DateTime.Compare(record1.CreateTime.DateTime, record2.CreateTime.DateTime);
                    if (n != 0)
                    {
                        return n;
                    }
                    // Records with equal create times fall back to CreateSequence; subtracting
                    // them gives a negative, zero or positive result as IComparer requires.
                    return record1.CreateSequence - record2.CreateSequence;
                }
                else
                {
                    // Every other column compares the cell text with String.Compare, which uses
                    // the current culture; numeric-looking codes sort as text, so "10" comes
                    // before "9".
                    return String.Compare(item1.SubItems[m_Col].Text, item2.SubItems[m_Col].Text);
                }
            }

        }
        #endregion

        #region 更新
        private void menuRefresh_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // Refresh re-applies the current filter and sort to the records already in memory
                // and restores the selection; it does not fetch from the service again.
                this.doSaveMessageID();
                this.doShowMessages(false);
                this.doLoadMessageID();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }
        #endregion

        #region メッセージIDの保持・復元
        /// <summary>
        /// Only the first selected row's message ID is kept; with no selection the saved ID is
        /// cleared, so doLoadMessageID then does nothing.
        /// </summary>
        private void doSaveMessageID()
        {
            if (this.listView1.SelectedItems.Count == 0)
            {
                // 退避なし
                this.m_MessageID = String.Empty;
                return;
            }

            CSVMessageRecord record = (CSVMessageRecord)this.listView1.SelectedItems[0].Tag;
            this.m_MessageID = record.MessageID;
        }

        /// <summary>
        /// Selects and scrolls to the first row whose record has the saved message ID. If the
        /// filter now hides that record, nothing is selected.
        /// </summary>
        private void doLoadMessageID()
        {
            if (String.IsNullOrEmpty(this.m_MessageID) )
            {
                // なんもしねぇ
                return;
            }

            foreach (ListViewItem item in this.listView1.Items)
            {
                CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                if (this.m_MessageID == record.MessageID)
                {
                    item.Selected = true;
                    item.EnsureVisible();
                    return;
                }
            }
        }
        #endregion

        #region ログ確認済処理
        /// <summary>
        /// Collects the unconfirmed records among the visible rows, not the whole array, asks for
        /// confirmation with their count, and hands them to FormProgress.
        /// </summary>
        private void menuConfirmAll_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                List<CSVMessageRecord> lists = new List<CSVMessageRecord>();
                foreach (ListViewItem item in this.listView1.Items)
                {
                    CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                    if (record.MessageStatus == MessageStatusCode.UnConfirmed)
                    {
                        lists.Add(record);
                    }
                }
                // Message 1102 is shown when no visible row is unconfirmed, and nothing is sent.
                if (lists.Count == 0)
                {
                    this.ErrorMessage(1102);
                    return;
                }
                // Message 1101 gets the formatted count, such as "1,234"; Cancel stops before
                // anything is sent.
                if (this.ResultMessage(MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, 1101, lists.Count.ToString("#,##0")) == DialogResult.Cancel)
                {
                    return;
                }
                using (FormProgress frmProgress = new FormProgress(this, lists.ToArray()))
                {
                    frmProgress.ShowDialog(this);
                }

                // The progress dialog's result is not checked; the list is redrawn whatever
                // happened, so rows show whatever statuses the records now hold.
                this.doSaveMessageID();
                this.doShowMessages(false);
                this.doLoadMessageID();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }

        /// <summary>
        /// Sends the IDs of the given records in one PUT to the owner's MessageConfirm endpoint. It
        /// marks the records as confirmed only after an OK response. Because the list items share
        /// these record objects through Tag, the change shows on the next redraw or in
        /// ConfirmMessage_Form.
        /// </summary>
        public void ConfirmMessage_API(CSVMessageRecord[] inCSVMessageRecords)
        {
            List<String> messageIDList = new List<String>();
            foreach (CSVMessageRecord record in inCSVMessageRecords)
            {
                messageIDList.Add(record.MessageID);
            }

            JsonMessage_Confirm jsonMessage_Confirm = new JsonMessage_Confirm();
            jsonMessage_Confirm.MessageIDs = messageIDList.ToArray();
            using (UCSRestClient restClient = this.m_FormRelaySetting.INIRelayENV.GetUCSRestClient())
            {
                // The owner segment of the path comes from TargetOwnerCD_URI on the current
                // header, which an import may have replaced.
                UCSResultInfo restResult = restClient.Put(
                    "/api/2014-11-23/Owners/" + this.m_FormSelectNotification.CSVMessageHeader.TargetOwnerCD_URI + "/MessageConfirm",
                                                            jsonMessage_Confirm);
                // Any status other than 200 OK throws the result's exception, so no record is
                // marked and the caller sees the error.
                if (restResult.HttpStatus != HttpStatusCode.OK)
                {
                    throw restResult.BRGRestException;
                }
            }

            // Statuses change only in memory, after the server has accepted the whole batch.
            foreach (CSVMessageRecord record in inCSVMessageRecords)
            {
                record.MessageStatus = MessageStatusCode.Confirmed;
            }
        }

        /// <summary>
        /// Updates the given rows in place without rebuilding the list. It re-renders only the type
        /// text of each row, so the "(Unconfirmed)" suffix disappears once the status has changed,
        /// then recounts the status label and the confirm menus.
        /// </summary>
        public void ConfirmMessage_Form(ListViewItem[] inListViewItems)
        {
            this.listView1.BeginUpdate();
            try
            {
                foreach (ListViewItem item in inListViewItems)
                {
                    CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                    // The icon is not touched because it depends only on the message type, which
                    // confirming does not change.
                    item.SubItems[0].Text = GetMessageTypeString(record);
                }
                this.doEditStatusLabel2();
            }
            finally
            {
                this.listView1.EndUpdate();
            }
        }

        /// <summary>
        /// Same flow as Confirm All, but it takes the unconfirmed records among the selected rows;
        /// confirmed or excepted selections are skipped.
        /// </summary>
        private void menuConfirm_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                List<CSVMessageRecord> lists = new List<CSVMessageRecord>();
                foreach (ListViewItem item in this.listView1.SelectedItems)
                {
                    CSVMessageRecord record = (CSVMessageRecord)item.Tag;
                    if (record.MessageStatus == MessageStatusCode.UnConfirmed)
                    {
                        lists.Add(record);
                    }
                }
                // Message 1112 is shown when no selected row is unconfirmed; message 1111 then
                // asks for confirmation with the count.
                if (lists.Count == 0)
                {
                    this.ErrorMessage(1112);
                    return;
                }

                if (this.ResultMessage(MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, 1111, lists.Count.ToString("#,##0")) == DialogResult.Cancel)
                {
                    return;
                }
                using (FormProgress frmProgress = new FormProgress(this, lists.ToArray()))
                {
                    frmProgress.ShowDialog(this);
                }

                this.doSaveMessageID();
                this.doShowMessages(false);
                this.doLoadMessageID();
            }
            catch (Exception ex)
            {
                this.ExceptionMessage(ex);
            }
            finally
            {
                this.SetCursorNormal();
            }
        }
        #endregion
    }
}
