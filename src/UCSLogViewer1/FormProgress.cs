/*
 * Sends an in-memory array of CSV message records to the main form in batches on a
 * BackgroundWorker, behind a modal progress dialog. Shown starts the worker, and DoWork passes
 * groups of up to MaxUpdateMessageCount records to LogViewerMainForm.ConfirmMessage_API while
 * reporting a percentage. The handlers that run on the UI thread update the bar and close the
 * form. The caller gets the outcome through DialogResult: OK on completion, and Cancel on a user
 * cancel or an exception.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace UCSLogViewer1 {
	public class FormProgress : FormBase {
		private const string c_Complete = "Complete";
		private const string c_Cancel = "Cancel";
		private const string c_Exception = "Exception";
		private LogViewerMainForm m_LogViewerMainForm;
		private CSVMessageRecord[] m_CSVMessageRecords;
		/// <summary>
		/// Set on the worker thread when DoWork fails, and shown later on the UI thread by
		/// RunWorkerCompleted.
		/// </summary>
		private Exception m_Exception;
		//
		private IContainer components;
		private Label labelStatus;
		private ProgressBar progressBar1;
		private Button buttonCancel;
		private BackgroundWorker backgroundWorker1;
		//
		public FormProgress() {
			InitializeComponent();
		}
		public FormProgress(LogViewerMainForm inLogViewerMainForm, CSVMessageRecord[] inCSVMessageRecords) {
			InitializeComponent();
			m_LogViewerMainForm = inLogViewerMainForm;
			m_CSVMessageRecords = inCSVMessageRecords;
		}
		/// <summary>
		/// フォームイベント(Shown:表⽰時) 
		/// </summary>
		private void FormProgress_Shown(object sender, EventArgs e) {
			SetCursorWait();
			try {
				// ここから処理を開始して良い
				backgroundWorker1.RunWorkerAsync();
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		/// <summary>
		/// イベント(Cancelボタンクリック) 
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e) {
			SetCursorWait();
			try {
				// CancelAsync only raises CancellationPending, which DoWork checks before each
				// record, so a ConfirmMessage_API call already running finishes first.
				backgroundWorker1.CancelAsync();
				buttonCancel.Enabled = false;
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		/// <summary>
		/// イベント(DoWork) 
		/// </summary>
		private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e) {
			try {
				BackgroundWorker backgroundWorker = (BackgroundWorker)sender;
				//
				backgroundWorker.ReportProgress(0);
				//
				List<CSVMessageRecord> dataQueue = new List<CSVMessageRecord>();
				// Example with 1000 records and a batch size of 100: at lp 100, records 0 to 99
				// are sent and 10% is reported, and records 900 to 999 are sent after the loop. An
				// empty array still makes one call with an empty array.
				for (int lp = 0; lp < m_CSVMessageRecords.Length; lp++) {
					//
					if (backgroundWorker.CancellationPending) {
						e.Cancel = true;
						return;
					}
					//
					if (dataQueue.Count == INIUCSLogViewer1.Instance.MaxUpdateMessageCount) {
						m_LogViewerMainForm.ConfirmMessage_API(dataQueue.ToArray());
						backgroundWorker.ReportProgress(lp * 100 / m_CSVMessageRecords.Length);
						dataQueue.Clear();
					}
					dataQueue.Add(m_CSVMessageRecords[lp]);
				}
				m_LogViewerMainForm.ConfirmMessage_API(dataQueue.ToArray());
				backgroundWorker.ReportProgress(100);
				e.Result = c_Complete;
			} catch (Exception te) {
				e.Result = c_Exception;
				m_Exception = te;
			}
		}
		/// <summary>
		/// イベント(ProgressChanged)
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			SetCursorWait();
			try {
				labelStatus.Text = "Running";
				progressBar1.Value = e.ProgressPercentage;
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		/// <summary>
		/// イベント(RunWorkerCompleted)
		/// </summary>
		private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
			SetCursorWait();
			try {
				// Cancelled is tested first because reading e.Result after a cancelled run throws.
				if (e.Cancelled) {
					ErrorMessage(3000);
					DialogResult = DialogResult.Cancel;
				} else {
					string ResultDesc = (String)e.Result;
					if (ResultDesc == c_Complete) {
						DialogResult = DialogResult.OK;
					} else if (ResultDesc == c_Cancel) {
						ErrorMessage(3000);
						DialogResult = DialogResult.Cancel;
					} else {
						ExceptionMessage(m_Exception);
						DialogResult = DialogResult.Cancel;
					}
				}
				Close();
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			labelStatus = new Label();
			progressBar1 = new ProgressBar();
			buttonCancel = new Button();
			backgroundWorker1 = new BackgroundWorker();
			SuspendLayout();
			//
			// labelStatus
			//
			labelStatus.Location = new Point(25, 13);
			labelStatus.Name = "labelStatus";
			labelStatus.Size = new Size(300, 23);
			labelStatus.TabIndex = 0;
			labelStatus.Text = "Initializing...";
			labelStatus.TextAlign = ContentAlignment.TopCenter;
			//
			// progressBar1
			//
			progressBar1.Location = new Point(25, 37);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new Size(300, 23);
			progressBar1.TabIndex = 1;
			//
			// buttonCancel
			//
			buttonCancel.Location = new Point(125, 70);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(100, 23);
			buttonCancel.TabIndex = 2;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			//
			// backgroundWorker1
			//
			backgroundWorker1.WorkerReportsProgress = true;
			backgroundWorker1.WorkerSupportsCancellation = true;
			backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
			backgroundWorker1.ProgressChanged += new ProgressChangedEventHandler(backgroundWorker1_ProgressChanged);
			backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
			//
			// FormProgress
			//
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(344, 106);
			ControlBox = false;
			Controls.Add(buttonCancel);
			Controls.Add(progressBar1);
			Controls.Add(labelStatus);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormProgress";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "";
			Shown += new EventHandler(FormProgress_Shown);
			ResumeLayout(false);
		}
	}
}
