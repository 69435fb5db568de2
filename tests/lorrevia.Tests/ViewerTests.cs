/*
 * Drives the log viewer's forms in-process against a center process holding six messages, calling
 * private event handlers and reading private controls by reflection. doStart opens the main form,
 * which reads the relay INI named by -ini and the viewer INI written in the constructor. Most
 * tests then load the center's messages through the Select Target dialog. The viewer shows dialogs
 * modally, so doAnswer must be registered before the handler that opens a dialog, and it then acts
 * on that dialog from the idle loop. Changes the viewer sends to the center are checked by reading
 * the center's data file back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.Bridge.Json;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Relay.Common;
using lorrevia.com.UCS.Resource;
using Newtonsoft.Json.Linq;
using UCSLogViewer1;
using Xunit;

namespace lorrevia.Tests
{
    /// <summary>
    /// The viewer's windows driven as a user drives them (handlers called by name), against the
    /// stand-in; dialogs the viewer opens are answered from Application.Idle, no message box is
    /// ever shown.
    /// </summary>
    public class ViewerTests : IDisposable
    {
        /// <summary>
        /// Relay settings for the viewer, named by -ini in the constructor.
        /// </summary>
        private const string c_RelayINI = "ViewerRelay.ini";

        // type, status, node of the messages M0..M5, created at 00:01..00:06 today, occurred 30 s later
        private static readonly int[,] s_Messages = { { 200, 100, 1 }, { 300, 100, 1 }, { 400, 200, 2 }, { 100, 100, 2 }, { 300, 300, 1 }, { 100, 200, 1 } };

        private readonly UCSCenterProcess m_Center;
        private readonly List<Form> m_Forms = new List<Form>();

        public ViewerTests()
        {
            m_Center = new UCSCenterProcess(doData());
            TestEnvironment.WriteINI(c_RelayINI, m_Center.RelayINI("OWNER1"));
            // MaxUpdateMessageCount=1 makes Confirm All send its messages one per batch.
            TestEnvironment.WriteINI("UCSLogViewer1.ini", "OwnerCD=OWNER1", "MaxUpdateMessageCount=1");
            TestEnvironment.ResetStatic(typeof(INIUCSLogViewer1), "s_Instance");
            EXEArguments.CommandLineArguments = new[] { "-ini", c_RelayINI };
        }

        public void Dispose()
        {
            m_Forms.ForEach(x => x.Dispose());
            EXEArguments.CommandLineArguments = new string[0];
            m_Center.Dispose();
        }

        private static string doData()
        {
            JObject data = JObject.Parse(@"{ ""Users"": [ { ""User"": ""relay"", ""Password"": ""secret"" } ],
  ""Owners"": [ { ""OwnerID"": ""O1"", ""OwnerCD"": ""OWNER1"", ""Nodes"": [ { ""NodeID"": ""N1"", ""NodeCD"": ""NODE1"" }, { ""NodeID"": ""N2"", ""NodeCD"": ""NODE2"" } ] } ] }");
            // Message i is created i+1 minutes after local midnight and occurred 30 s later; the
            // select condition test filters on these times.
            data["Owners"][0]["Messages"] = new JArray(Enumerable.Range(0, s_Messages.GetLength(0)).Select(i => JObject.FromObject(new JsonMessage
            {
                CreateTime = JsonBase.GetTimeNumber(new UTCDateTime(DateTime.Today.AddMinutes(i + 1))), MessageID = "M" + i, NodeID = "N" + s_Messages[i, 2], InstanceID = "",
                MessageType = (MessageTypeCode)s_Messages[i, 0], MessageStatus = (MessageStatusCode)s_Messages[i, 1], MonitorType = MonitorTypeCode.CPUBusy,
                OccurredTime = JsonBase.GetTimeNumber(new UTCDateTime(DateTime.Today.AddMinutes(i + 1.5))), MessageCD = "C" + i, Subject = "subject " + i, Body = "body",
            })));
            return data.ToString();
        }

        private static object doCall(object inTarget, string inMethod, params object[] inArgs)
        {
            // Finds only non-public instance methods; an exception thrown inside comes back
            // wrapped in TargetInvocationException.
            return inTarget.GetType().GetMethod(inMethod, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(inTarget, inArgs);
        }

        private static void doClick(object inTarget, string inHandler)
        {
            // Handlers are called with a null sender.
            doCall(inTarget, inHandler, null, EventArgs.Empty);
        }

        private static T doField<T>(object inTarget, string inField)
        {
            return (T)inTarget.GetType().GetField(inField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(inTarget);
        }

        /// <summary>
        /// Runs inAnswer on the first shown window of type T (or of the class named inTypeName),
        /// once the viewer waits for it.
        /// </summary>
        private static void doAnswer<T>(Action<T> inAnswer, string inTypeName = null) where T : Form
        {
            // The handler is stored in a variable first so it can remove itself. It removes itself
            // before answering, so it acts on one dialog only, even when the answer opens another.
            EventHandler handler = null;
            handler = (sender, e) =>
            {
                // Idle is raised by the dialog's modal loop, so this runs while the viewer waits;
                // until a matching visible form exists each Idle does nothing.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && (inTypeName == null || x.GetType().Name == inTypeName));
                if (dialog != null)
                {
                    Application.Idle -= handler;
                    inAnswer(dialog);
                }
            };
            Application.Idle += handler;
        }

        private LogViewerMainForm doStart()
        {
            LogViewerMainForm form = new LogViewerMainForm("UCSLogViewer1", new UCSResource("UCSLogViewer1"));
            m_Forms.Add(form);
            form.Show();
            // Processes pending window messages so the startup work queued by Show has run before
            // the test continues.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// File > Open Message From Center, OK on the Select Target dialog as filled in.
        /// </summary>
        private LogViewerMainForm doStartAndOpen()
        {
            LogViewerMainForm form = doStart();
            // Registered first because menuOpen_Click returns only after the dialog closes.
            doAnswer<FormSelectNotification>(x => doClick(x, "buttonOK_Click"));
            doClick(form, "menuOpen_Click");
            return form;
        }

        private static string doStatus(LogViewerMainForm inForm, int inLabel)
        {
            // Status label 1 shows the owner, 2 the message counts and 3 the mode.
            return doField<ToolStripStatusLabel>(inForm, "toolStripStatusLabel" + inLabel).Text;
        }

        private static string[] doColumn(LogViewerMainForm inForm, int inColumn)
        {
            // Column 0 is the type text, 2 the node CD and 4 the message CD, read in the order
            // shown after any sort or filter.
            return inForm.listView1.Items.Cast<ListViewItem>().Select(x => x.SubItems[inColumn].Text).ToArray();
        }

        private int[] doCenterStatuses()
        {
            // The MessageStatus of each message as the center now stores it, in the order M0..M5.
            return JObject.Parse(m_Center.ReadData())["Owners"][0]["Messages"].Select(x => (int)x["MessageStatus"]).ToArray();
        }

        [Fact]
        public void Start_RelaySettingDialogSavesOrClosesTheProgram()
        {
            // Only RelayUser is set, so the viewer asks for the rest at start. The saved INI keeps
            // that user and has no PrimaryOwnerCD.
            TestEnvironment.WriteINI(c_RelayINI, "RelayUser=someone");
            doAnswer<FormRelaySetting>(x =>
            {
                doField<TextBox>(x, "textBoxRelayURL").Text = m_Center.URL;
                doField<TextBox>(x, "textBoxRelayPassword").Text = UCSCenterProcess.c_Password;
                doClick(x, "buttonOK_Click");
            });
            LogViewerMainForm form = doStart();
            Assert.True(form.Visible);
            INIRelayENV saved = new INIRelayENV(c_RelayINI);
            Assert.Equal(new[] { m_Center.URL, "someone", UCSCenterProcess.c_Password, "" }, new[] { saved.RelayURL, saved.RelayUser, saved.RelayPassword, saved.PrimaryOwnerCD });

            // With no relay INI, Cancel ends the program: the form is not left visible and no INI
            // is written.
            TestEnvironment.DeleteINI(c_RelayINI);
            doAnswer<FormRelaySetting>(x => doField<Button>(x, "buttonCancel").PerformClick());
            form = doStart();
            Assert.False(form.Visible);
            Assert.False(File.Exists(Path.Combine(TestEnvironment.Folder, c_RelayINI)));
        }

        [Fact]
        public void OpenMessageFromCenter_ListsMessagesWithIconsAndCounts()
        {
            LogViewerMainForm form = doStartAndOpen();
            Assert.Equal(new[] { "M0", "M1", "M2", "M3", "M4", "M5" }, form.listView1.Items.Cast<ListViewItem>().Select(x => ((CSVMessageRecord)x.Tag).MessageID));
            // Icon 0 is for information, 1 for warning, and 2 for error and critical.
            Assert.Equal(new[] { 1, 2, 2, 0, 2, 0 }, form.listView1.Items.Cast<ListViewItem>().Select(x => x.ImageIndex));
            Assert.Equal(new[] { "Monitor_Warning(Unconfirmed)", "Monitor_Error(Unconfirmed)", "Monitor_Critical", "Monitor_Information(Unconfirmed)" }, doColumn(form, 0).Take(4));
            Assert.Equal(new[] { "Monitor_Error(Excepted)", "Monitor_Information" }, doColumn(form, 0).Skip(4));
            Assert.Equal(new[] { "NODE1", "NODE1", "NODE2", "NODE2", "NODE1", "NODE1" }, doColumn(form, 2));
            // The unconfirmed messages are M0, M1 and M3.
            Assert.Equal("[Message 6] [Unconfirm Message 3]", doStatus(form, 2));
            Assert.Equal("API Mode", doStatus(form, 3));
            Assert.StartsWith("[OWNER1] [", doStatus(form, 1));
        }

        [Fact]
        public void Property_OneWindowPerRecordAndCloseAll()
        {
            LogViewerMainForm form = doStartAndOpen();
            form.listView1.Items[0].Selected = true;
            form.listView1.Items[2].Selected = true;
            doCall(form.listView1, "OnEnter", EventArgs.Empty);
            Assert.Empty(form.OwnedForms);
            doClick(form, "menuProperty_Click");
            doCall(form, "listView1_KeyDown", null, new KeyEventArgs(Keys.Return));
            // The menu and the Return key both acted on the same two selected rows, yet there is
            // still one window per record.
            LogRecordPropertyViewForm[] windows = form.OwnedForms.Cast<LogRecordPropertyViewForm>().ToArray();
            Assert.Equal(new[] { form.listView1.Items[0], form.listView1.Items[2] }, windows.Select(x => x.ListViewItem).OrderBy(x => x.Index));
            TextBox text = windows.Select(x => doField<TextBox>(x, "textBoxRecord")).First(x => x.Text.Contains("M2"));
            Assert.Contains("Node CD".PadRight(21) + ": NODE2", text.Lines);
            Assert.Contains("Message Status".PadRight(21) + ": Confirmed", text.Lines);
            // The Confirm button shows only for M0, the unconfirmed one of the two.
            Assert.Equal(new[] { true, false }, windows.OrderBy(x => x.ListViewItem.Index).Select(x => doField<Button>(x, "buttonConfirm").Visible));

            doClick(form, "menuCloseAllChildForms_Click");
            Assert.Empty(form.OwnedForms);
        }

        [Fact]
        public void SelectCondition_FiltersAndShowsShownOfTotal()
        {
            LogViewerMainForm form = doStartAndOpen();
            doAnswer<LogSelectConditionForm>(x =>
            {
                // Hiding errors and confirmed messages leaves M0 and M3; the count reads shown of
                // total.
                doField<CheckBox>(x, "checkBoxError").Checked = false;
                doField<CheckBox>(x, "checkBoxConfirm").Checked = false;
                doClick(x, "buttonOK_Click");
            });
            doClick(form, "menuSelectCondition_Click");
            Assert.Equal(new[] { "C0", "C3" }, doColumn(form, 4));
            Assert.Equal("[Message 2 / 6] [Unconfirm Message 2]", doStatus(form, 2));

            doAnswer<LogSelectConditionForm>(x =>
            {
                // The reused dialog keeps its unchecked boxes. Of M0 and M3 only M3 is on NODE2,
                // created at 00:04, inside 00:02..00:04.
                doField<CheckBox>(x, "checkBoxSelectTime").Checked = true;
                doField<MaskedTextBox>(x, "maskedTextBoxFrom").Text = "00:02";
                doField<MaskedTextBox>(x, "maskedTextBoxTo").Text = "00:04";
                doField<TextBox>(x, "textBoxNodeCD").Text = "^NODE2$";
                doClick(x, "buttonOK_Click");
            });
            doClick(form, "menuSelectCondition_Click");
            Assert.Equal(new[] { "C3" }, doColumn(form, 4));
            Assert.Equal("[Message 1 / 6] [Unconfirm Message 1]", doStatus(form, 2));

            // A failed OK (error 2001) and then Cancel keep the times last applied.
            doAnswer<LogSelectConditionForm>(x =>
            {
                doField<MaskedTextBox>(x, "maskedTextBoxFrom").Text = "99:99";
                // Registered inside the answer so it waits for the error message box that the
                // failed OK opens.
                doAnswer<Form>(y => y.Close(), "MessageBoxForm");
                doClick(x, "buttonOK_Click");
                doClick(x, "buttonCancel_Click");
            });
            doClick(form, "menuSelectCondition_Click");
            // Item 0 is C3, still the only row shown; LogSelect still accepting it shows that the
            // 99:99 time was not applied.
            Assert.True(doField<LogSelectConditionForm>(form, "m_LogSelectConditionForm").LogSelect((CSVMessageRecord)form.listView1.Items[0].Tag));
        }

        [Fact]
        public void Confirm_InBatchesAndFromThePropertyWindow()
        {
            LogViewerMainForm form = doStartAndOpen();
            form.listView1.Items[0].Selected = true;
            doClick(form, "menuProperty_Click");
            // Confirming M0 from its window sets its status at the center to 200 and removes
            // (Unconfirmed) from its row.
            doClick(form.OwnedForms.Single(), "buttonConfirm_Click");
            Assert.Equal(new[] { 200, 100, 200, 100, 300, 200 }, doCenterStatuses());
            Assert.Equal("Monitor_Warning", form.listView1.Items[0].Text);
            Assert.Equal("[Message 6] [Unconfirm Message 2]", doStatus(form, 2));

            // Confirm All after its question: two records in batches of MaxUpdateMessageCount (1).
            CSVMessageRecord[] records = form.listView1.Items.Cast<ListViewItem>().Select(x => (CSVMessageRecord)x.Tag).Where(x => x.MessageStatus == MessageStatusCode.UnConfirmed).ToArray();
            // FormProgress is run directly with M1 and M3, the two still unconfirmed; M4 is
            // Excepted, is not among them and keeps 300.
            using (FormProgress progress = new FormProgress(form, records))
            {
                Assert.Equal(DialogResult.OK, progress.ShowDialog(form));
            }
            Assert.Equal(new[] { 200, 200, 200, 200, 300, 200 }, doCenterStatuses());
            doClick(form, "menuRefresh_Click");
            Assert.DoesNotContain(doColumn(form, 0), x => x.Contains("(Unconfirmed)"));
            // With no unconfirmed messages the count part is left off.
            Assert.Equal("[Message 6]", doStatus(form, 2));
        }

        [Fact]
        public void ExportAndImportCSV_RoundTripInImportMode()
        {
            LogViewerMainForm form = doStartAndOpen();
            string allPath = Path.Combine(m_Center.Folder, "all.csv");
            string viewPath = Path.Combine(m_Center.Folder, "view.csv");
            // The full export has a header and six rows. Removing row 0 from the list makes the
            // view export the same file without its first record line.
            doCall(form, "doSaveCSV_AllData", allPath);
            form.listView1.Items.RemoveAt(0);
            doCall(form, "doSaveCSV_ViewData", viewPath);
            Assert.Equal(7, File.ReadAllLines(allPath).Length);
            Assert.Equal(File.ReadAllLines(allPath).Where((x, i) => i != 1), File.ReadAllLines(viewPath));

            doCall(form, "doImportCSV", viewPath);
            // m_Import is set directly, and doShowMessages redraws the list from the imported
            // records.
            typeof(LogViewerMainForm).GetField("m_Import", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, true);
            doCall(form, "doShowMessages", true);
            Assert.Equal(new[] { "C1", "C2", "C3", "C4", "C5" }, doColumn(form, 4));
            Assert.Equal("Import Mode", doStatus(form, 3));
            // The unconfirmed ones are now M1 and M3, because M0 was not exported; import mode
            // disables Refresh and Confirm All.
            Assert.Equal("[Message 5] [Unconfirm Message 2]", doStatus(form, 2));
            Assert.False(doField<ToolStripMenuItem>(form, "menuRefresh").Enabled);
            Assert.False(doField<ToolStripMenuItem>(form, "menuConfirmAll").Enabled);

            // A file of another format is refused (shown as message 1301) and the list stays.
            File.WriteAllLines(allPath, new[] { "a,b,c", "1,2,3" });
            // Reflection wraps the viewer's UserException in a TargetInvocationException.
            Assert.IsType<UserException>(Assert.Throws<TargetInvocationException>(() => doCall(form, "doImportCSV", allPath)).InnerException);
            Assert.Equal(5, form.listView1.Items.Count);
        }

        [Fact]
        public void SortRefreshAndExit()
        {
            LogViewerMainForm form = doStartAndOpen();
            doCall(form, "listView1_ColumnClick", null, new ColumnClickEventArgs(2));
            Assert.Equal(new[] { "NODE1", "NODE1", "NODE1", "NODE1", "NODE2", "NODE2" }, doColumn(form, 2));
            // A second click on the same column reverses its order.
            doCall(form, "listView1_ColumnClick", null, new ColumnClickEventArgs(2));
            Assert.Equal(new[] { "NODE2", "NODE2", "NODE1", "NODE1", "NODE1", "NODE1" }, doColumn(form, 2));
            doCall(form, "listView1_ColumnClick", null, new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "C0", "C1", "C2", "C3", "C4", "C5" }, doColumn(form, 4));
            doCall(form, "listView1_ColumnClick", null, new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "C5", "C4", "C3", "C2", "C1", "C0" }, doColumn(form, 4));
            doCall(form, "listView1_ColumnClick", null, new ColumnClickEventArgs(0));
            Assert.Equal(new[] { "C5", "C3", "C0", "C2", "C4", "C1" }, doColumn(form, 4));

            form.listView1.Items[1].Selected = true;
            // Refresh reloads from the center but keeps the current sort and the selected record,
            // C3 at row 1.
            doClick(form, "menuRefresh_Click");
            Assert.Equal("C3", form.listView1.SelectedItems.Cast<ListViewItem>().Single().SubItems[4].Text);
            Assert.Equal(new[] { "C5", "C3", "C0", "C2", "C4", "C1" }, doColumn(form, 4));

            // Exit hides the main form.
            doClick(form, "menuExit_Click");
            Assert.False(form.Visible);
        }
    }
}
