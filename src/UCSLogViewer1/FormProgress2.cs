/*
 * Loads CSV message records on a BackgroundWorker behind a modal dialog that shows a count and a
 * percentage. DoWork calls CSVMessageRecord.GetCSVMessageRecords with the relay settings and the
 * header from FormSelectNotification, passing doSetNumber as a progress callback. The worker and
 * its DoWork args are kept in fields so that the callback can check for cancellation and flag it.
 * After an OK close, the loaded array is in CSVMessageRecords, while a cancel, a null result or an
 * exception closes the dialog with Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace UCSLogViewer1 {
	public class FormProgress2 : FormBase {
		private const string c_Complete = "Complete";
		private const string c_Cancel = "Cancel";
		private const string c_Exception = "Exception";
		/// <summary>
		/// Assigned only in DoWork, and null if the loader returned null.
		/// </summary>
		public CSVMessageRecord[] CSVMessageRecords { get; private set; }
		private LogViewerMainForm m_LogViewerMainForm;
		private Exception m_Exception;
		private BackgroundWorker m_BackgroundWorker;
		private DoWorkEventArgs m_DoWorkEventArgs;
		/// <summary>
		/// Written by doSetNumber on the worker thread and read by ProgressChanged on the UI
		/// thread, so the label shows whatever values are stored when the report is handled.
		/// </summary>
		private int m_Value;
		private int m_Maximum;
		//
		private IContainer components;
		private Label labelStatus;
		private ProgressBar progressBar1;
		private Button buttonCancel;
		private BackgroundWorker backgroundWorker1;
		//
		public FormProgress2() {
			InitializeComponent();
		}
		public FormProgress2(LogViewerMainForm inLogViewerMainForm) {
			InitializeComponent();
			m_LogViewerMainForm = inLogViewerMainForm;
		}
		/// <summary>
		/// フォームイベント(Shown:表⽰時) 
		/// </summary>
		private void FormProgress2_Shown(object sender, EventArgs e) {
			SetCursorWait();
			try {
				// ここから処理を開始しても良い。
				buttonCancel.Enabled = true;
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
				m_BackgroundWorker = (BackgroundWorker)sender;
				m_DoWorkEventArgs = e;
				//
				m_BackgroundWorker.ReportProgress(0);
				//
				CSVMessageRecords = CSVMessageRecord.GetCSVMessageRecords(m_LogViewerMainForm.FormRelaySetting.INIRelayENV, m_LogViewerMainForm.FormSelectNotification.CSVMessageHeader, new CSVMessageRecord.SetNumber(doSetNumber));
				// If doSetNumber has already set Cancel, RunWorkerCompleted sees e.Cancelled and
				// this result is ignored.
				if (CSVMessageRecords == null) {
					e.Result = c_Cancel;
				} else {
					m_BackgroundWorker.ReportProgress(100);
					e.Result = c_Complete;
				}
			} catch (Exception te) {
				e.Result = c_Exception;
				m_Exception = te;
			}
		}
		/// <summary>
		/// Returns false once cancellation is pending, after setting Cancel on the saved args.
		/// Example: inValue 250 with inMaximum 1000 reports 250 * 100 / 1000 = 25, and a maximum of
		/// 0 reports 0 instead of dividing by zero.
		/// </summary>
		private bool doSetNumber(int inValue, int inMaximum) {
			m_Value = inValue;
			m_Maximum = inMaximum;
			//
			if (m_BackgroundWorker.CancellationPending) {
				m_DoWorkEventArgs.Cancel = true;
				return false;
			}
			if (inMaximum == 0) {
				m_BackgroundWorker.ReportProgress(0);
			} else {
				m_BackgroundWorker.ReportProgress(m_Value * 100 / m_Maximum);
			}
			return true;
		}
		/// <summary>
		/// イベント(ProgressChanged)
		/// </summary>
		private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e) {
			SetCursorWait();
			try {
				// With "#,##0", 12345 shows as 12,345 under a culture that uses a comma separator.
				labelStatus.Text = String.Format("Running {0} / {1}", m_Value.ToString("#,##0"), m_Maximum.ToString("#,##0"));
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
			labelStatus.Location = new Point(14, 9);
			labelStatus.Name = "labelStatus";
			labelStatus.Size = new Size(295, 23);
			labelStatus.TabIndex = 0;
			labelStatus.Text = "Initialize...";
			labelStatus.TextAlign = ContentAlignment.TopCenter;
			//
			// progressBar1
			//
			progressBar1.Location = new Point(12, 35);
			progressBar1.Name = "progressBar1";
			progressBar1.Size = new Size(297, 23);
			progressBar1.TabIndex = 1;
			//
			// buttonCancel
			//
			buttonCancel.Enabled = false;
			buttonCancel.Location = new Point(125, 64);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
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
			// FormProgress2
			//
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(321, 99);
			ControlBox = false;
			Controls.Add(buttonCancel);
			Controls.Add(progressBar1);
			Controls.Add(labelStatus);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormProgress2";
			ShowIcon = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "";
			Shown += new EventHandler(FormProgress2_Shown);
			ResumeLayout(false);
		}
	}
}
