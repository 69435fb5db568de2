/*
 * Dialog for choosing an owner code and a date-time range, held in a CSVMessageHeader that
 * FormProgress2 later reads. The constructor seeds the header with the stored owner code and today
 * from 0000 to 2359, and Shown copies these values into the controls. OK runs doCheckData, writes
 * the values back to the header and saves the owner code to the INI settings. The checks run in
 * this order: the owner code, the two times, the range against today and MinimumDateCount, and
 * then a REST lookup to confirm the owner exists.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;
using lorrevia.com.UCS.Rest;
using System.Net;

namespace UCSLogViewer1 {
	public class FormSelectNotification : FormBase {
		public CSVMessageHeader CSVMessageHeader { get; set; }
		private LogViewerMainForm m_LogViewerMainForm;
		//
		private IContainer components;
		private Label labelOwnerCD;
		private TextBox textBoxOwnerCD;
		private Button buttonOK;
		private Button buttonCancel;
		private GroupBox groupBox1;
		private MaskedTextBox maskedTextBoxFrom;
		private DateTimePicker dateTimePickerFromDate;
		private GroupBox groupBox2;
		private MaskedTextBox maskedTextBoxTo;
		private DateTimePicker dateTimePickerToDate;
		//
		public FormSelectNotification() {
			InitializeComponent();
		}
		public FormSelectNotification(LogViewerMainForm inLogViewerMainForm) {
			InitializeComponent();
			m_LogViewerMainForm = inLogViewerMainForm;
			CSVMessageHeader = new CSVMessageHeader(
				INIUCSLogViewer1.Instance.OwnerCD,
						   UTCDateTime.NowLocalDateTime.SaveDate,
				"0000", UTCDateTime.NowLocalDateTime.SaveDate,
				"2359");
		}
		/// <summary>
		/// フォームイベント(Shown:表⽰時) 
		/// </summary>
		private void FormSelectNotification_Shown(object sender, EventArgs e) {
			SetCursorWait();
			try {
				// ここから処理を開始して良い。
				textBoxOwnerCD.Text = CSVMessageHeader.TargetOwnerCD;
				dateTimePickerFromDate.Value = CSVMessageHeader.TargetFromDate_UTCDateTime.DateTime;
				maskedTextBoxFrom.Text = CSVMessageHeader.TargetFromTime_maskedText;
				dateTimePickerToDate.Value = CSVMessageHeader.TargetToDate_UTCDateTime.DateTime;
				maskedTextBoxTo.Text = CSVMessageHeader.TargetToTime_maskedText;
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		/// <summary>
		/// イベント(OKボタンクリック) 
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e) {
			SetCursorWait();
			try {
				// Moving focus here makes the control being edited lose focus first, so its input
				// is committed before it is read.
				buttonOK.Focus();
				//
				string FromDate;
				string ToDate;
				string FromTime;
				string ToTime;
				// On failure, doCheckData has already shown a message and focused the control, so
				// the dialog stays open.
				if (!doCheckData(out FromDate, out FromTime, out ToDate, out ToTime)) {
					return;
				}
				CSVMessageHeader.TargetOwnerCD = textBoxOwnerCD.Text;
				CSVMessageHeader.TargetFromDate = FromDate;
				CSVMessageHeader.TargetFromTime = FromTime;
				CSVMessageHeader.TargetToDate = ToDate;
				CSVMessageHeader.TargetToTime = ToTime;
				// The owner code is saved only after every check, including the server lookup, has
				// passed.
				INIUCSLogViewer1.Instance.OwnerCD = CSVMessageHeader.TargetOwnerCD;
				INIUCSLogViewer1.Instance.Save();
				//
				DialogResult = DialogResult.OK;
				Close();
			} catch (Exception te) {
				ExceptionMessage(te);
			} finally {
				SetCursorNormal();
			}
		}
		/// <summary>
		/// Returns false after showing an error and focusing the failing control, and the out
		/// values are valid only when it returns true.
		/// </summary>
		private bool doCheckData(
			out string outFromDate, out string outFromTime,
			out string outToDate, out string outToTime
		) {
			outFromDate = null;
			outFromTime = null;
			outToDate = null;
			outToTime = null;
			//
			// Owner CD
			if (textBoxOwnerCD.Text.Length == 0) {
				ErrorMessage(2001, labelOwnerCD.Text);
				textBoxOwnerCD.Focus();
				return false;
			}
			string reOwnerCD;
			// Check_All also returns a normalized code, which replaces the text so that the header
			// and the lookup both use it.
			if (Code_OwnerCD.Check_All(textBoxOwnerCD.Text, out reOwnerCD) != Code_OwnerCD.CheckResultCode.OK) {
				ErrorMessage(2002, labelOwnerCD.Text);
				textBoxOwnerCD.Focus();
				return false;
			}
			textBoxOwnerCD.Text = reOwnerCD;
			// From
			outFromDate = new UTCDateTime(dateTimePickerFromDate.Value).SaveDate;
			outToDate = new UTCDateTime(dateTimePickerToDate.Value).SaveDate;
			if (!doCheckTime("From Time", maskedTextBoxFrom.Text, out outFromTime)) {
				maskedTextBoxFrom.Focus();
				return false;
			}
			// To
			if (!doCheckTime("To Time", maskedTextBoxTo.Text, out outToTime)) {
				maskedTextBoxTo.Focus();
				return false;
			}
			UTCDateTime FromDT = CSVMessageHeader.GetFromTime(outFromDate, outFromTime);
			UTCDateTime ToDT = CSVMessageHeader.GetFromTime(outToDate, outToTime);
			// Example with MinimumDateCount 7 and today being day D: the minimum is 23:59:59.999
			// on day D-7. A From of day D-6 at 00:00 passes, while day D-7 at 23:00 gets message
			// 2005. A To may run up to the last millisecond of today.
			UTCDateTime ComparisonToDT = new UTCDateTime(UTCDateTime.NowLocalDateTime.SaveDate + "235959999",true);
			UTCDateTime MinimumDT = new UTCDateTime(ComparisonToDT.DateTime.AddDays(INIUCSLogViewer1.Instance.MinimumDateCount * -1));
			if (FromDT.DateTime < MinimumDT.DateTime) {
				ErrorMessage(2005, INIUCSLogViewer1.Instance.MinimumDateCount.ToString());
				dateTimePickerFromDate.Focus();
				return false;
			}
			if (ToDT.DateTime > ComparisonToDT.DateTime) {
				ErrorMessage(2003);
				dateTimePickerToDate.Focus();
				return false;
			}
			if (FromDT.DateTime > ToDT.DateTime) {
				ErrorMessage(2004);
				maskedTextBoxTo.Focus();
				return false;
			}
			// OwnerCDチェック
			using (UCSRestClient Client = m_LogViewerMainForm.FormRelaySetting.INIRelayENV.GetUCSRestClient()) {
				// A 200 response passes and the not-found error code gives message 2101. Any other
				// response throws its exception, which buttonOK_Click catches and shows.
				UCSResultInfo rcResInfo = Client.Get("/api/2014-11-23/Owners/cd@" + textBoxOwnerCD.Text);
				if (rcResInfo.HttpStatus == HttpStatusCode.OK) {
					// OK
				} else if (rcResInfo.BadRequest_ErrorCD == ErrorCodeCode.GetOwner_SpecifiedOwnerCDDoNotExist) {
					ErrorMessage(2101);
					textBoxOwnerCD.Focus();
					return false;
				} else {
					throw rcResInfo.BRGRestException;
				}
			}
			return true;
		}
		/// <summary>
		/// Turns "HH:MM" (hour 0-23, minute 0-59) into four digits, so "09:05" gives 9 * 100 + 5 =
		/// 905, written as "0905". TryParse accepts a sign, so "-1:05" parses to -1 and the Hour
		/// &lt; 0 check rejects it.
		/// </summary>
		private bool doCheckTime(string inLabel, string inTime, out string outTime) {
			outTime = null;
			//
			if (inTime.Length == 0) {
				ErrorMessage(2001, inLabel);
				return false;
			}
			if (inTime.Length != 5) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			int Hour;
			if (!int.TryParse(inTime.Substring(0, 2), out Hour)) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			if (Hour < 0) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			if (Hour > 23) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			if (inTime.Substring(2, 1) != ":") {
				ErrorMessage(2002, inLabel);
				return false;
			}
			int Minute;
			if (!int.TryParse(inTime.Substring(3, 2), out Minute)) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			if (Minute < 0) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			if (Minute > 59) {
				ErrorMessage(2002, inLabel);
				return false;
			}
			outTime = (Hour * 100 + Minute).ToString("0000");
			return true;
		}
		/// <summary>
		/// イベント(キャンセルボタンクリック) 
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e) {
			SetCursorWait();
			try {
				DialogResult = DialogResult.Cancel;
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
			labelOwnerCD = new Label();
			textBoxOwnerCD = new TextBox();
			buttonOK = new Button();
			buttonCancel = new Button();
			groupBox1 = new GroupBox();
			dateTimePickerFromDate = new DateTimePicker();
			maskedTextBoxFrom = new MaskedTextBox();
			groupBox2 = new GroupBox();
			dateTimePickerToDate = new DateTimePicker();
			maskedTextBoxTo = new MaskedTextBox();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			SuspendLayout();
			//
			// labelOwnerCD
			//
			labelOwnerCD.AutoSize = true;
			labelOwnerCD.Location = new Point(13, 13);
			labelOwnerCD.Name = "labelOwnerCD";
			labelOwnerCD.Size = new Size(57, 12);
			labelOwnerCD.TabIndex = 0;
			labelOwnerCD.Text = "Owner CD";
			//
			// textBoxOwnerCD
			//
			textBoxOwnerCD.Location = new Point(15, 29);
			textBoxOwnerCD.Name = "textBoxOwnerCD";
			textBoxOwnerCD.Size = new Size(270, 19);
			textBoxOwnerCD.TabIndex = 1;
			//
			// buttonOK
			//
			buttonOK.Location = new Point(129, 229);
			buttonOK.Name = "buttonOK";
			buttonOK.Size = new Size(75, 23);
			buttonOK.TabIndex = 4;
			buttonOK.Text = "OK";
			buttonOK.UseVisualStyleBackColor = true;
			buttonOK.Click += new EventHandler(buttonOK_Click);
			//
			// buttonCancel
			//
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new Point(210, 229);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new Size(75, 23);
			buttonCancel.TabIndex = 5;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			buttonCancel.Click += new EventHandler(buttonCancel_Click);
			//
			// groupBox1
			//
			groupBox1.Controls.Add(maskedTextBoxFrom);
			groupBox1.Controls.Add(dateTimePickerFromDate);
			groupBox1.Location = new Point(12, 54);
			groupBox1.Name = "groupBox1";
			groupBox1.Size = new Size(273, 75);
			groupBox1.TabIndex = 2;
			groupBox1.TabStop = false;
			groupBox1.Text = "From";
			//
			// dateTimePickerFromDate
			//
			dateTimePickerFromDate.CustomFormat = "";
			dateTimePickerFromDate.Location = new Point(15, 30);
			dateTimePickerFromDate.Name = "dateTimePickerFromDate";
			dateTimePickerFromDate.Size = new Size(156, 19);
			dateTimePickerFromDate.TabIndex = 4;
			//
			// maskedTextBoxFrom
			//
			maskedTextBoxFrom.Location = new Point(177, 30);
			maskedTextBoxFrom.Mask = "00:00";
			maskedTextBoxFrom.Name = "maskedTextBoxFrom";
			maskedTextBoxFrom.Size = new Size(75, 19);
			maskedTextBoxFrom.TabIndex = 6;
			maskedTextBoxFrom.TextAlign = HorizontalAlignment.Center;
			maskedTextBoxFrom.ValidatingType = typeof(DateTime);
			//
			// groupBox2
			//
			groupBox2.Controls.Add(maskedTextBoxTo);
			groupBox2.Controls.Add(dateTimePickerToDate);
			groupBox2.Location = new Point(12, 135);
			groupBox2.Name = "groupBox2";
			groupBox2.Size = new Size(273, 75);
			groupBox2.TabIndex = 3;
			groupBox2.TabStop = false;
			groupBox2.Text = "To";
			//
			// dateTimePickerToDate
			//
			dateTimePickerToDate.CustomFormat = "";
			dateTimePickerToDate.Location = new Point(15, 27);
			dateTimePickerToDate.Name = "dateTimePickerToDate";
			dateTimePickerToDate.Size = new Size(156, 19);
			dateTimePickerToDate.TabIndex = 5;
			//
			// maskedTextBoxTo
			//
			maskedTextBoxTo.Location = new Point(177, 27);
			maskedTextBoxTo.Mask = "00:00";
			maskedTextBoxTo.Name = "maskedTextBoxTo";
			maskedTextBoxTo.Size = new Size(75, 19);
			maskedTextBoxTo.TabIndex = 8;
			maskedTextBoxTo.TextAlign = HorizontalAlignment.Center;
			maskedTextBoxTo.ValidatingType = typeof(DateTime);
			//
			// FormSelectNotification
			//
			AcceptButton = buttonOK;
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new Size(297, 264);
			ControlBox = false;
			Controls.Add(groupBox2);
			Controls.Add(groupBox1);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOK);
			Controls.Add(textBoxOwnerCD);
			Controls.Add(labelOwnerCD);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "FormSelectNotification";
			ShowIcon = false;
			ShowInTaskbar = false;
			Text = "Select Target";
			Shown += new EventHandler(FormSelectNotification_Shown);
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox2.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
