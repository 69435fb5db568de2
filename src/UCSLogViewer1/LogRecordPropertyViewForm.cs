/*
 * A read-only window showing every field of one message record, taken from the Tag of a list item,
 * which must be a CSVMessageRecord. Confirm first confirms the record through the main form's API
 * call and then updates the list item through the main form. It then redraws the window, which
 * checks again whether Confirm should still be visible. The main form also supplies the Import and
 * InUserRole flags that hide the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;

namespace UCSLogViewer1
{
    /// <summary>
    /// Shows every field of the record of one list item. An unconfirmed record can be confirmed
    /// here, except in import mode and in the user role.
    /// </summary>
    public class LogRecordPropertyViewForm : FormBase
    {
        /// <summary>
        /// The main form confirms records and supplies the flags that decide whether Confirm is
        /// offered.
        /// </summary>
        private LogViewerMainForm m_LogViewerMainForm;
        /// <summary>
        /// The Tag of this item is cast to CSVMessageRecord on every redraw, so it must stay a
        /// CSVMessageRecord.
        /// </summary>
        private ListViewItem m_ListViewItem;

        private TextBox textBoxRecord;
        private Button buttonConfirm;

        /// <param name="inLogViewerMainForm">the main form that confirms the record</param>
        /// <param name="inListViewItem">the list item whose Tag is the record to show</param>
        public LogRecordPropertyViewForm(LogViewerMainForm inLogViewerMainForm, ListViewItem inListViewItem)
        {
            this.m_LogViewerMainForm = inLogViewerMainForm;
            this.m_ListViewItem = inListViewItem;
            this.InitializeComponent();
            // This must come after InitializeComponent, because it writes into textBoxRecord and
            // buttonConfirm.
            this.doShowRecord();
        }

        /// <summary>
        /// The list item this window shows.
        /// </summary>
        public ListViewItem ListViewItem { get { return m_ListViewItem; } }

        private void buttonConfirm_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // The API call goes first. If it throws, the list item is left as it was and only
                // the error message appears.
                this.m_LogViewerMainForm.ConfirmMessage_API(new CSVMessageRecord[] { (CSVMessageRecord)this.m_ListViewItem.Tag });
                this.m_LogViewerMainForm.ConfirmMessage_Form(new ListViewItem[] { this.m_ListViewItem });
                // Redrawing picks up the record's current status, so Confirm is hidden once the
                // record is no longer UnConfirmed.
                this.doShowRecord();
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

        private void doShowRecord()
        {
            CSVMessageRecord record = (CSVMessageRecord)this.m_ListViewItem.Tag;
            this.Text = LogViewerMainForm.GetMessageTypeString(record) + " " + record.MessageCD;
            // Body gets a label line with an empty value and then follows as its own entry, so a
            // body of several lines keeps its line breaks under the label.
            this.textBoxRecord.Lines = new String[]
            {
                doGetLine("Create Time(Local)", record.CreateTime.ToDisplayDateTime(true)),
                doGetLine("Create Sequence", record.CreateSequence.ToString()),
                doGetLine("Message ID", record.MessageID),
                doGetLine("Node ID", record.NodeID),
                doGetLine("Node CD", record.NodeCD),
                doGetLine("Instance ID", record.InstanceID),
                doGetLine("Instance Name", record.InstanceName),
                doGetLine("Message Type", record.MessageType.ToString()),
                doGetLine("Occurrence Reason", record.OccurrenceReason.ToString()),
                doGetLine("Message Status", record.MessageStatus.ToString()),
                doGetLine("Monitor Type", record.MonitorType.ToString()),
                doGetLine("Occurred Time(Local)", record.OccurredTime.ToDisplayDateTime(true)),
                doGetLine("Message CD", record.MessageCD),
                doGetLine("Subject", record.Subject),
                doGetLine("Body", String.Empty),
                record.Body
            };
            // Confirm is offered only for an UnConfirmed record, and never when the main form is
            // in import mode or in the user role.
            this.buttonConfirm.Visible = record.MessageStatus == MessageStatusCode.UnConfirmed
                && !this.m_LogViewerMainForm.Import && !this.m_LogViewerMainForm.InUserRole;
        }

        private static String doGetLine(String inLabel, String inValue)
        {
            // The longest label, "Occurred Time(Local)", has 20 characters. Padding to 21 puts
            // every colon in the same column of the monospace text box.
            return inLabel.PadRight(21) + ": " + inValue;
        }

        /// <summary>
        /// The text box is anchored on all four sides so it grows with the window, and Confirm
        /// stays at the bottom right.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxRecord = new TextBox();
            this.textBoxRecord.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxRecord.Font = new Font(FontFamily.GenericMonospace, 9F);
            this.textBoxRecord.Location = new Point(0, 0);
            this.textBoxRecord.Multiline = true;
            this.textBoxRecord.ReadOnly = true;
            this.textBoxRecord.ScrollBars = ScrollBars.Vertical;
            this.textBoxRecord.Size = new Size(560, 325);
            this.textBoxRecord.TabStop = false;
            this.buttonConfirm = new Button();
            this.buttonConfirm.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonConfirm.Location = new Point(473, 331);
            this.buttonConfirm.Size = new Size(75, 23);
            this.buttonConfirm.Text = "Confirm";
            this.buttonConfirm.Click += new EventHandler(this.buttonConfirm_Click);

            this.ClientSize = new Size(560, 360);
            this.Controls.Add(this.textBoxRecord);
            this.Controls.Add(this.buttonConfirm);
            this.ShowInTaskbar = false;
        }
    }
}
