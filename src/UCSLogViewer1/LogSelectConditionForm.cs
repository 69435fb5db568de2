//***************************************************************************************
// ファイル名 : LogSelectConditionForm.cs
// システム名 : Universal Customer Service システム
//
// 機能概要   : ログ抽出条件
//
// 作成日付   : 2014年 9月 1日
//***************************************************************************************

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Json;

namespace UCSLogViewer1
{
	/// <summary>
	/// ログ抽出条件クラスです。
	/// </summary>
	public class LogSelectConditionForm : FormBase
	{
		#region フィールド変数
		/// <summary>
		/// 抽出時刻選択のバックアップ
		/// </summary>
		private bool m_BackupSelectTime;

		/// <summary>
		/// 抽出開始日付のバックアップ
		/// </summary>
		private DateTime m_BackupFromDate;

		/// <summary>
		/// 抽出開始時刻のバックアップ
		/// </summary>
		private string m_BackupFromTime;

		/// <summary>
		/// 抽出終了日付のバックアップ
		/// </summary>
		private DateTime m_BackupToDate;

		/// <summary>
		/// 抽出終了時刻のバックアップ
		/// </summary>
		private string m_BackupToTime;

		/// <summary>
		/// インフォメーションのバックアップ
		/// </summary>
		private bool m_BackupInformation;

		/// <summary>
		/// 警告のバックアップ
		/// </summary>
		private bool m_BackupWarning;

		/// <summary>
		/// エラーのバックアップ
		/// </summary>
		private bool m_BackupError;

		/// <summary>
		/// 確認済みのバックアップ
		/// </summary>
		private bool m_BackupConfirm;

		/// <summary>
		/// 未確認のバックアップ
		/// </summary>
		private bool m_BackupUnconfirm;

		/// <summary>
		/// 対象外のバックアップ
		/// </summary>
		private bool m_BackupExcept;

		/// <summary>
		/// ノードCDのバックアップ
		/// </summary>
		private string m_BackupNodeCDs;

		/// <summary>
		/// メッセージCDのバックアップ
		/// </summary>
		private string m_BackupMessageCDs;

		/// <summary>
		/// 件名のバックアップ
		/// </summary>
		private string m_BackupSubject;

		/// <summary>
		/// 内容のバックアップ
		/// </summary>
		private string m_BackupBody;

		/// <summary>
		/// 内容スリム-のバックアップ
		/// </summary>
		private bool m_BackupSlimText;

		/// <summary>
		/// 日付(UTC)(開始)
		/// </summary>
		private UTCDateTime m_From_UTC;

		/// <summary>
		/// 日付(UTC)(終了)
		/// </summary>
		private UTCDateTime m_To_UTC;
		#endregion

		#region コントロール
		private IContainer components;
		private Button buttonOK;
		private Button buttonCancel;
		private Button buttonAllClear;
		private GroupBox groupBoxMessageStatus;
		private CheckBox checkBoxExcept;
		private CheckBox checkBoxUnconfirm;
		private CheckBox checkBoxConfirm;
		private GroupBox groupBoxMessageType;
		private CheckBox checkBoxError;
		private CheckBox checkBoxWarning;
		private CheckBox checkBoxInformation;
		private Label labelMessageCD;
		private TextBox textBoxMessageCD;
		private Label labelNodeCD;
		private TextBox textBoxNodeCD;
		private Label labelSubject;
		private TextBox textBoxSubject;
		private Label labelBody;
		private TextBox textBoxBody;
		private CheckBox checkBoxSlimText;
		private GroupBox groupBoxTo;
		private MaskedTextBox maskedTextBoxTo;
		private DateTimePicker dateTimePickerToDate;
		private GroupBox groupBoxFrom;
		private MaskedTextBox maskedTextBoxFrom;
		private DateTimePicker dateTimePickerFromDate;
		private CheckBox checkBoxSelectTime;
		#endregion

		#region コンストラクタ
		/// <summary>
		/// コンストラクタです。
		/// </summary>
		public LogSelectConditionForm()
		{
			// InitializeComponent must run first because doAllClear writes to the controls it
			// creates; doAllClear then sets the starting conditions so a new form begins at the
			// same defaults as after All Clear.
			InitializeComponent();
			doAllClear();
		}
		#endregion

		#region LogSelectConditionForm_Shown
		/// <summary>
		/// ログ抽出条件のShownイベントです。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LogSelectConditionForm_Shown(object sender, EventArgs e)
		{
			try
			{
				// Takes a snapshot of every condition control when the dialog appears.
				// buttonCancel_Click writes this snapshot back, so a cancelled edit leaves the
				// conditions that were in place before the dialog opened.
				this.m_BackupSelectTime = this.checkBoxSelectTime.Checked;
				this.m_BackupFromDate = this.dateTimePickerFromDate.Value;
				this.m_BackupFromTime = this.maskedTextBoxFrom.Text;
				this.m_BackupToDate = this.dateTimePickerToDate.Value;
				this.m_BackupToTime = this.maskedTextBoxTo.Text;
				this.m_BackupInformation = this.checkBoxInformation.Checked;
				this.m_BackupWarning = this.checkBoxWarning.Checked;
				this.m_BackupError = this.checkBoxError.Checked;
				this.m_BackupConfirm = this.checkBoxConfirm.Checked;
				this.m_BackupUnconfirm = this.checkBoxUnconfirm.Checked;
				this.m_BackupExcept = this.checkBoxExcept.Checked;
				this.m_BackupNodeCDs = this.textBoxNodeCD.Text;
				this.m_BackupMessageCDs = this.textBoxMessageCD.Text;
				this.m_BackupSubject = this.textBoxSubject.Text;
				this.m_BackupBody = this.textBoxBody.Text;
				this.m_BackupSlimText = this.checkBoxSlimText.Checked;
			}
			catch (Exception exp)
			{
				// An exception here is reported through ExceptionMessage and does not escape the
				// event handler; the same pattern is used by the other handlers.
				ExceptionMessage(exp);
			}
			finally
			{
				// Runs in finally so the cursor is reset whether the snapshot succeeded or threw.
				SetCursorNormal();
			}
		}
		#endregion

		#region buttonAllClear_Click
		/// <summary>
		/// 全てクリアボタンを押下時発生イベントです。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonAllClear_Click(object sender, EventArgs e)
		{
			try
			{
				// Only the controls are reset; the m_Backup fields are left alone, so pressing
				// Cancel after All Clear still restores the values captured in
				// LogSelectConditionForm_Shown.
				doAllClear();
			}
			catch (Exception exp)
			{
				ExceptionMessage(exp);
			}
			finally
			{
				SetCursorNormal();
			}
		}
		#endregion

		#region doAllClear
		/// <summary>
		/// 初期化メソッドです。
		/// </summary>
		private void doAllClear()
		{
			// With these defaults every record passes LogSelect: the time filter is off, all type
			// and status boxes are checked, and the empty pattern fields impose no condition.
			this.checkBoxSelectTime.Checked = false;
			this.dateTimePickerFromDate.Value = UTCDateTime.NowLocalDateTime.DateTime;
			this.maskedTextBoxFrom.Text = "00:00";
			// The To date copies the From picker instead of reading the clock again, so both
			// pickers show the same day even if midnight passes between the two assignments.
			this.dateTimePickerToDate.Value = this.dateTimePickerFromDate.Value;
			this.maskedTextBoxTo.Text = "23:59";
			this.checkBoxInformation.Checked = true;
			this.checkBoxWarning.Checked = true;
			this.checkBoxError.Checked = true;
			this.checkBoxConfirm.Checked = true;
			this.checkBoxUnconfirm.Checked = true;
			this.checkBoxExcept.Checked = true;
			this.textBoxNodeCD.Text = string.Empty;
			this.textBoxMessageCD.Text = string.Empty;
			this.textBoxSubject.Text = string.Empty;
			this.textBoxBody.Text = string.Empty;
			this.checkBoxSlimText.Checked = true;
			return;
		}
		#endregion

		#region ログ抽出条件_Button_OK
		/// <summary>
		/// OKボタンを押下時発生イベントです。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			try
			{
				// CheckData does more than validate: on success it stores the UTC bounds and trims
				// the pattern fields. On failure the dialog stays open with focus on the field
				// that failed.
				if (CheckData() == false)
				{
					return;
				}
				// Ending the modal dialog with OK lets the caller apply LogSelect using the
				// conditions now held in the controls and the m_From_UTC and m_To_UTC fields.
				this.DialogResult = DialogResult.OK;
				this.Close();
				SetCursorWait();

			}
			catch (Exception exp)
			{
				ExceptionMessage(exp);
			}
			finally
			{
				SetCursorNormal();
			}

		}
		#endregion

		#region CheckData
		/// <summary>
		/// データチェックメソッドです。
		/// </summary>
		/// <returns>true:成功 false:失敗</returns>
		private bool CheckData()
		{
			UTCDateTime from_UTC;
			UTCDateTime to_UTC;
			if (doCheckDateTime(out from_UTC, out to_UTC) == false)
			{
				return false;
			}
			// These stay null when Select Time is off. LogSelect reads them only while
			// checkBoxSelectTime is checked, which is the same condition under which they are
			// filled.
			this.m_From_UTC = from_UTC;
			this.m_To_UTC = to_UTC;
			// The trimmed text is written back into the boxes because LogSelect reads the boxes
			// directly. A field holding only spaces becomes empty, which turns off that filter.
			this.textBoxNodeCD.Text = this.textBoxNodeCD.Text.Trim();
			this.textBoxMessageCD.Text = this.textBoxMessageCD.Text.Trim();
			this.textBoxSubject.Text = this.textBoxSubject.Text.Trim();
			this.textBoxBody.Text = this.textBoxBody.Text.Trim();
			return true;
		}
		#endregion

		#region doCheckDateTime
		/// <summary>
		/// 日付のチェックメソッドです。
		/// </summary>
		/// <param name="outFrom_UTC">開始日付</param>
		/// <param name="outTo_UTC">終了日付</param>
		/// <returns>true:成功 false:失敗</returns>
		private bool doCheckDateTime(out UTCDateTime outFrom_UTC, out UTCDateTime outTo_UTC)
		{
			// Both outputs stay null and the method returns true when Select Time is off, so no
			// date or time rule is enforced in that case.
			outFrom_UTC = null;
			outTo_UTC = null;
			if (this.checkBoxSelectTime.Checked == false)
			{
				return true;
			}
			// Each date is taken as its SaveDate string and later joined with the hhmm string from
			// doCheckTime by CSVMessageHeader.GetFromTime and GetToTime.
			string fromDate = new UTCDateTime(this.dateTimePickerFromDate.Value).SaveDate;
			string toDate = new UTCDateTime(this.dateTimePickerToDate.Value).SaveDate;
			string fromTime;
			// The label text is passed into error messages 2001 and 2002 so the user can see which
			// time box is wrong; focus then moves to that box.
			if (doCheckTime("From Time", this.maskedTextBoxFrom.Text, out fromTime) == false)
			{
				this.maskedTextBoxFrom.Focus();
				return false;
			}
			string toTime;
			if (doCheckTime("To Time", this.maskedTextBoxTo.Text, out toTime) == false)
			{
				this.maskedTextBoxTo.Focus();
				return false;
			}
			outFrom_UTC = CSVMessageHeader.GetFromTime(fromDate, fromTime);
			outTo_UTC = CSVMessageHeader.GetToTime(toDate, toTime);
			// nowDate combines today's date with a fixed time-of-day suffix and is the upper limit
			// for To. minDate is nowDate moved back MinimumDateCount days; for example, a count of
			// 7 gives nowDate minus 7 days as the earliest allowed From.
			UTCDateTime nowDate = new UTCDateTime(UTCDateTime.NowLocalDateTime.SaveDate + "235959999", true);
			UTCDateTime minDate = new UTCDateTime(nowDate.DateTime.AddDays(INIUCSLogViewer1.Instance.MinimumDateCount * (-1)));
			// The checks run in this order: From older than minDate (2005, with the day count), To
			// later than nowDate (2003), and From after To (2004). The first failure is the one
			// reported.
			if (outFrom_UTC.DateTime < minDate.DateTime)
			{
				ErrorMessage(2005, new string[] {
					INIUCSLogViewer1.Instance.MinimumDateCount.ToString()
				});
				this.dateTimePickerFromDate.Focus();
				return false;
			}
			if (outTo_UTC.DateTime > nowDate.DateTime)
			{
				ErrorMessage(2003, new string[0]);
				this.dateTimePickerToDate.Focus();
				return false;
			}
			// An equal From and To passes, because only a strictly later From is rejected.
			if (outFrom_UTC.DateTime > outTo_UTC.DateTime)
			{
				ErrorMessage(2004, new string[0]);
				this.maskedTextBoxTo.Focus();
				return false;
			}
			return true;
		}
		#endregion

		#region doCheckTime
		/// <summary>
		/// 時刻のチェックメソッドです。
		/// </summary>
		/// <param name="inLabel">テキストボックスまたはマスクドテキストボックスのラベル</param>
		/// <param name="inTime">時刻(hh:mm)</param>
		/// <param name="outTime">時刻(hhmm)</param>
		/// <returns>true:成功 false:失敗</returns>
		private bool doCheckTime(string inLabel, string inTime, out string outTime)
		{
			// An empty string gives error 2001; any other bad shape gives 2002. For example,
			// "9:05" has length 4 and is rejected, while "09:05" passes and yields "0905".
			outTime = null;
			if (inTime.Length == 0)
			{
				ErrorMessage(2001, new string[] {
					inLabel
				});
				return false;
			}
			if (inTime.Length != 5)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			int hour;
			// int.TryParse accepts a leading sign, so "-1:30" parses to hour -1. The range checks
			// below are what reject such values.
			if (int.TryParse(inTime.Substring(0, 2), out hour) == false)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			if (hour < 0)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			if (hour > 23)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			// The separator is checked after the hour, so "12-30" fails here even though both
			// number parts would parse.
			if (inTime.Substring(2, 1) != ":")
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			int minute;
			if (int.TryParse(inTime.Substring(3, 2), out minute) == false)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			if (minute < 0)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			if (minute > 59)
			{
				ErrorMessage(2002, new string[] {
					inLabel
				});
				return false;
			}
			// The time is packed as hour*100+minute and printed with four digits: 9:05 becomes 905
			// and then "0905"; 23:59 becomes "2359".
			outTime = (hour * 100 + minute).ToString("0000");
			return true;
		}
		#endregion

		#region ログ抽出条件_Button_Cancel
		/// <summary>
		/// Cancelボタンを押下時発生イベントです。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonCancel_Click(object sender, EventArgs e)
		{
			// This handler runs both for the Cancel button and for Esc, because the button is also
			// the form's CancelButton.
			SetCursorWait();
			try
			{
				// Restoring checkBoxSelectTime raises CheckedChanged when the value differs, which
				// brings the enabled state of the From and To groups back in line.
				this.checkBoxSelectTime.Checked = this.m_BackupSelectTime;
				this.dateTimePickerFromDate.Value = this.m_BackupFromDate;
				this.maskedTextBoxFrom.Text = this.m_BackupFromTime;
				this.dateTimePickerToDate.Value = this.m_BackupToDate;
				this.maskedTextBoxTo.Text = this.m_BackupToTime;
				this.checkBoxInformation.Checked = this.m_BackupInformation;
				this.checkBoxWarning.Checked = this.m_BackupWarning;
				this.checkBoxError.Checked = this.m_BackupError;
				this.checkBoxConfirm.Checked = this.m_BackupConfirm;
				this.checkBoxUnconfirm.Checked = this.m_BackupUnconfirm;
				this.checkBoxExcept.Checked = this.m_BackupExcept;
				this.textBoxNodeCD.Text = this.m_BackupNodeCDs;
				this.textBoxMessageCD.Text = this.m_BackupMessageCDs;
				this.textBoxSubject.Text = this.m_BackupSubject;
				this.textBoxBody.Text = this.m_BackupBody;
				this.checkBoxSlimText.Checked = this.m_BackupSlimText;
				// The controls are restored before the dialog closes, so the caller's later
				// LogSelect calls still use the conditions from before this edit.
				this.DialogResult = DialogResult.Cancel;
				this.Close();
			}
			catch (Exception exp)
			{
				ExceptionMessage(exp);
			}
			finally
			{
				SetCursorNormal();
			}
		}
		#endregion

		#region LogSelect
		/// <summary>
		/// 抽出検査メソッド
		/// </summary>
		/// <param name="inCSVMessageRecord">メッセージレコード</param>
		/// <returns>true:成功 false:失敗</returns>
		public bool LogSelect(CSVMessageRecord inCSVMessageRecord)
		{
			// 抽出時刻選択
			if (this.checkBoxSelectTime.Checked)
			{
				// 抽出開始時刻より小さかった場合は除外する
				if (inCSVMessageRecord.OccurredTime.DateTime < this.m_From_UTC.DateTime)
				{
					// The bounds are inclusive: a record that occurred exactly at From or To is
					// kept.
					return false;
				}
				// 抽出終了時刻より大きかった場合は除外する
				if (inCSVMessageRecord.OccurredTime.DateTime > this.m_To_UTC.DateTime)
				{
					return false;
				}
			}
			// 抽出種別
			if (inCSVMessageRecord.MessageType == MessageTypeCode.Monitor_Information)
			{
				// インフォメーションのチェックボックスがOFFであれは除外する
				if (this.checkBoxInformation.Checked == false)
				{
					return false;
				}
			}
			else if (inCSVMessageRecord.MessageType == MessageTypeCode.Monitor_Warning)
			{
				// 警告のチェックボックスがOFFであれは除外する
				if (this.checkBoxWarning.Checked == false)
				{
					return false;
				}
			}
			else
			{
				// エラーのチェックボックスがOFFであれは除外する
				if (this.checkBoxError.Checked == false)
				{
					// Any message type other than Information or Warning falls into this branch,
					// so it is governed by the Error checkbox.
					return false;
				}
			}
			// 抽出状態
			if (inCSVMessageRecord.MessageStatus == MessageStatusCode.Confirmed)
			{
				// 確認済みのチェックボックスがOFFであれは除外する
				if (this.checkBoxConfirm.Checked == false)
				{
					return false;
				}
			}
			else if (inCSVMessageRecord.MessageStatus == MessageStatusCode.UnConfirmed)
			{
				// 未確認のチェックボックスがOFFであれは除外する
				if (this.checkBoxUnconfirm.Checked == false)
				{
					return false;
				}
			}
			else if (inCSVMessageRecord.MessageStatus == MessageStatusCode.MonitorExcepted)
			{
				// 対象外のチェックボックスがOFFであれは除外する
				if (this.checkBoxExcept.Checked == false)
				{
					return false;
				}
			}
			// ノードCD(正規表現)
			if (string.IsNullOrEmpty(this.textBoxNodeCD.Text) == false)
			{
				// ノードCDが正規表現と一致しない場合は除外する
				if (CheckMethod.RegularExpression(inCSVMessageRecord.NodeCD, this.textBoxNodeCD.Text, true) == false)
				{
					// The pattern filters are combined with AND: a record must match every
					// non-empty field to be kept.
					return false;
				}
			}
			// メッセージCD(正規表現)
			if (string.IsNullOrEmpty(this.textBoxMessageCD.Text) == false)
			{
				// メッセージCDが正規表現と一致しない場合は除外する
				if (CheckMethod.RegularExpression(inCSVMessageRecord.MessageCD, this.textBoxMessageCD.Text, true) == false)
				{
					return false;
				}
			}
			// 件名(正規表現)
			if (string.IsNullOrEmpty(this.textBoxSubject.Text) == false)
			{
				// 件名が正規表現と一致しない場合は除外する
				if (CheckMethod.RegularExpression(inCSVMessageRecord.Subject, this.textBoxSubject.Text, true) == false)
				{
					return false;
				}
			}
			// 内容(正規表現)
			if (string.IsNullOrEmpty(this.textBoxBody.Text) == false)
			{
				// 内容が正規表現と一致しない場合は除外する
				if (CheckMethod.RegularExpression(inCSVMessageRecord.Body, this.textBoxBody.Text, true, this.checkBoxSlimText.Checked) == false)
				{
					// The Slim Text setting is passed only to the Body match; the other three
					// fields ignore it.
					return false;
				}
			}
			// A record reaches here only after passing every enabled filter. A status other than
			// Confirmed, UnConfirmed or MonitorExcepted is never excluded by the status
			// checkboxes.
			return true;
		}
		#endregion

		#region checkBoxSelectTime_CheckedChanged
		/// <summary>
		/// 抽出時刻選択 CheckedChanged
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void checkBoxSelectTime_CheckedChanged(object sender, EventArgs e)
		{
			SetCursorWait();
			try
			{
				// The From and To groups are editable only while the time filter is on, which
				// matches doCheckDateTime ignoring them when it is off.
				this.groupBoxFrom.Enabled = this.checkBoxSelectTime.Checked;
				this.groupBoxTo.Enabled = this.checkBoxSelectTime.Checked;
			}
			catch (Exception exp)
			{
				ExceptionMessage(exp);
			}
			finally
			{
				SetCursorNormal();
			}
		}
		#endregion

		#region Dispose
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true</param>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only when disposing is true and it is non-null; the child
			// controls are released through base.Dispose.
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		/// <summary>
		/// 画面コントロールの初期化メソッドです。
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			this.buttonAllClear = new Button();
			this.groupBoxMessageStatus = new GroupBox();
			this.checkBoxExcept = new CheckBox();
			this.checkBoxUnconfirm = new CheckBox();
			this.checkBoxConfirm = new CheckBox();
			this.groupBoxMessageType = new GroupBox();
			this.checkBoxError = new CheckBox();
			this.checkBoxWarning = new CheckBox();
			this.checkBoxInformation = new CheckBox();
			this.labelMessageCD = new Label();
			this.textBoxMessageCD = new TextBox();
			this.labelNodeCD = new Label();
			this.textBoxNodeCD = new TextBox();
			this.labelSubject = new Label();
			this.textBoxSubject = new TextBox();
			this.labelBody = new Label();
			this.textBoxBody = new TextBox();
			this.checkBoxSlimText = new CheckBox();
			this.groupBoxTo = new GroupBox();
			this.maskedTextBoxTo = new MaskedTextBox();
			this.dateTimePickerToDate = new DateTimePicker();
			this.groupBoxFrom = new GroupBox();
			this.maskedTextBoxFrom = new MaskedTextBox();
			this.dateTimePickerFromDate = new DateTimePicker();
			this.checkBoxSelectTime = new CheckBox();
			this.groupBoxMessageStatus.SuspendLayout();
			this.groupBoxMessageType.SuspendLayout();
			this.groupBoxTo.SuspendLayout();
			this.groupBoxFrom.SuspendLayout();
			this.SuspendLayout();
			//
			// buttonOK
			//
			this.buttonOK.Location = new Point(150, 472);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new Size(75, 23);
			this.buttonOK.TabIndex = 17;
			this.buttonOK.Text = "OK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			//
			// buttonCancel
			//
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(231, 472);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 18;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			//
			// buttonAllClear
			//
			this.buttonAllClear.Location = new Point(14, 472);
			this.buttonAllClear.Name = "buttonAllClear";
			this.buttonAllClear.Size = new Size(75, 23);
			this.buttonAllClear.TabIndex = 16;
			this.buttonAllClear.Text = "All Clear";
			this.buttonAllClear.UseVisualStyleBackColor = true;
			this.buttonAllClear.Click += new EventHandler(this.buttonAllClear_Click);
			//
			// groupBoxMessageStatus
			//
			this.groupBoxMessageStatus.Controls.Add(this.checkBoxExcept);
			this.groupBoxMessageStatus.Controls.Add(this.checkBoxUnconfirm);
			this.groupBoxMessageStatus.Controls.Add(this.checkBoxConfirm);
			this.groupBoxMessageStatus.Location = new Point(162, 155);
			this.groupBoxMessageStatus.Name = "groupBoxMessageStatus";
			this.groupBoxMessageStatus.Size = new Size(144, 91);
			this.groupBoxMessageStatus.TabIndex = 3;
			this.groupBoxMessageStatus.TabStop = false;
			this.groupBoxMessageStatus.Text = "Message Status";
			//
			// checkBoxExcept
			//
			this.checkBoxExcept.AutoSize = true;
			this.checkBoxExcept.Location = new Point(16, 63);
			this.checkBoxExcept.Name = "checkBoxExcept";
			this.checkBoxExcept.Size = new Size(59, 16);
			this.checkBoxExcept.TabIndex = 2;
			this.checkBoxExcept.Text = "Except";
			this.checkBoxExcept.UseVisualStyleBackColor = true;
			//
			// checkBoxUnconfirm
			//
			this.checkBoxUnconfirm.AutoSize = true;
			this.checkBoxUnconfirm.Location = new Point(16, 40);
			this.checkBoxUnconfirm.Name = "checkBoxUnconfirm";
			this.checkBoxUnconfirm.Size = new Size(76, 16);
			this.checkBoxUnconfirm.TabIndex = 1;
			this.checkBoxUnconfirm.Text = "Unconfirm";
			this.checkBoxUnconfirm.UseVisualStyleBackColor = true;
			//
			// checkBoxConfirm
			//
			this.checkBoxConfirm.AutoSize = true;
			this.checkBoxConfirm.Location = new Point(16, 18);
			this.checkBoxConfirm.Name = "checkBoxConfirm";
			this.checkBoxConfirm.Size = new Size(64, 16);
			this.checkBoxConfirm.TabIndex = 0;
			this.checkBoxConfirm.Text = "Confirm";
			this.checkBoxConfirm.UseVisualStyleBackColor = true;
			//
			// groupBoxMessageType
			//
			this.groupBoxMessageType.Controls.Add(this.checkBoxError);
			this.groupBoxMessageType.Controls.Add(this.checkBoxWarning);
			this.groupBoxMessageType.Controls.Add(this.checkBoxInformation);
			this.groupBoxMessageType.Location = new Point(12, 155);
			this.groupBoxMessageType.Name = "groupBoxMessageType";
			this.groupBoxMessageType.Size = new Size(143, 91);
			this.groupBoxMessageType.TabIndex = 1;
			this.groupBoxMessageType.TabStop = false;
			this.groupBoxMessageType.Text = "Message Type";
			//
			// checkBoxError
			//
			this.checkBoxError.AutoSize = true;
			this.checkBoxError.Location = new Point(19, 64);
			this.checkBoxError.Name = "checkBoxError";
			this.checkBoxError.Size = new Size(49, 16);
			this.checkBoxError.TabIndex = 2;
			this.checkBoxError.Text = "Error";
			this.checkBoxError.UseVisualStyleBackColor = true;
			//
			// checkBoxWarning
			//
			this.checkBoxWarning.AutoSize = true;
			this.checkBoxWarning.Location = new Point(19, 41);
			this.checkBoxWarning.Name = "checkBoxWarning";
			this.checkBoxWarning.Size = new Size(64, 16);
			this.checkBoxWarning.TabIndex = 1;
			this.checkBoxWarning.Text = "Warning";
			this.checkBoxWarning.UseVisualStyleBackColor = true;
			//
			// checkBoxInformation
			//
			this.checkBoxInformation.AutoSize = true;
			this.checkBoxInformation.Location = new Point(19, 18);
			this.checkBoxInformation.Name = "checkBoxInformation";
			this.checkBoxInformation.Size = new Size(81, 16);
			this.checkBoxInformation.TabIndex = 0;
			this.checkBoxInformation.Text = "Information";
			this.checkBoxInformation.UseVisualStyleBackColor = true;
			//
			// labelMessageCD
			//
			this.labelMessageCD.AutoSize = true;
			this.labelMessageCD.Location = new Point(10, 307);
			this.labelMessageCD.Name = "labelMessageCD";
			this.labelMessageCD.Size = new Size(177, 12);
			this.labelMessageCD.TabIndex = 6;
			this.labelMessageCD.Text = "MessageCD (Regular Expression)";
			//
			// textBoxMessageCD
			//
			this.textBoxMessageCD.Location = new Point(12, 322);
			this.textBoxMessageCD.Name = "textBoxMessageCD";
			this.textBoxMessageCD.Size = new Size(294, 19);
			this.textBoxMessageCD.TabIndex = 7;
			//
			// labelNodeCD
			//
			this.labelNodeCD.AutoSize = true;
			this.labelNodeCD.Location = new Point(12, 259);
			this.labelNodeCD.Name = "labelNodeCD";
			this.labelNodeCD.Size = new Size(158, 12);
			this.labelNodeCD.TabIndex = 4;
			this.labelNodeCD.Text = "NodeCD (Regular Expression)";
			//
			// textBoxNodeCD
			//
			this.textBoxNodeCD.Location = new Point(12, 274);
			this.textBoxNodeCD.Name = "textBoxNodeCD";
			this.textBoxNodeCD.Size = new Size(294, 19);
			this.textBoxNodeCD.TabIndex = 5;
			//
			// labelSubject
			//
			this.labelSubject.AutoSize = true;
			this.labelSubject.Location = new Point(12, 353);
			this.labelSubject.Name = "labelSubject";
			this.labelSubject.Size = new Size(154, 12);
			this.labelSubject.TabIndex = 8;
			this.labelSubject.Text = "Subject (Regular Expression)";
			//
			// textBoxSubject
			//
			this.textBoxSubject.Location = new Point(14, 368);
			this.textBoxSubject.Name = "textBoxSubject";
			this.textBoxSubject.Size = new Size(292, 19);
			this.textBoxSubject.TabIndex = 9;
			//
			// labelBody
			//
			this.labelBody.AutoSize = true;
			this.labelBody.Location = new Point(13, 400);
			this.labelBody.Name = "labelBody";
			this.labelBody.Size = new Size(142, 12);
			this.labelBody.TabIndex = 10;
			this.labelBody.Text = "Body (Regular Expression)";
			//
			// textBoxBody
			//
			this.textBoxBody.Location = new Point(12, 415);
			this.textBoxBody.Name = "textBoxBody";
			this.textBoxBody.Size = new Size(294, 19);
			this.textBoxBody.TabIndex = 11;
			//
			// checkBoxSlimText
			//
			this.checkBoxSlimText.AutoSize = true;
			this.checkBoxSlimText.Location = new Point(12, 440);
			this.checkBoxSlimText.Name = "checkBoxSlimText";
			this.checkBoxSlimText.Size = new Size(73, 16);
			this.checkBoxSlimText.TabIndex = 12;
			this.checkBoxSlimText.Text = "Slim Text";
			this.checkBoxSlimText.UseVisualStyleBackColor = true;
			//
			// groupBoxTo
			//
			this.groupBoxTo.Controls.Add(this.maskedTextBoxTo);
			this.groupBoxTo.Controls.Add(this.dateTimePickerToDate);
			this.groupBoxTo.Location = new Point(13, 95);
			this.groupBoxTo.Name = "groupBoxTo";
			this.groupBoxTo.Size = new Size(292, 54);
			this.groupBoxTo.TabIndex = 20;
			this.groupBoxTo.TabStop = false;
			this.groupBoxTo.Text = "To";
			//
			// maskedTextBoxTo
			//
			this.maskedTextBoxTo.Location = new Point(179, 21);
			this.maskedTextBoxTo.Mask = "00:00";
			this.maskedTextBoxTo.Name = "maskedTextBoxTo";
			this.maskedTextBoxTo.Size = new Size(75, 19);
			this.maskedTextBoxTo.TabIndex = 8;
			this.maskedTextBoxTo.TextAlign = HorizontalAlignment.Center;
			this.maskedTextBoxTo.ValidatingType = typeof(DateTime);
			//
			// dateTimePickerToDate
			//
			this.dateTimePickerToDate.CustomFormat = "";
			this.dateTimePickerToDate.Location = new Point(17, 21);
			this.dateTimePickerToDate.Name = "dateTimePickerToDate";
			this.dateTimePickerToDate.Size = new Size(156, 19);
			this.dateTimePickerToDate.TabIndex = 5;
			//
			// groupBoxFrom
			//
			this.groupBoxFrom.Controls.Add(this.maskedTextBoxFrom);
			this.groupBoxFrom.Controls.Add(this.dateTimePickerFromDate);
			this.groupBoxFrom.Location = new Point(12, 35);
			this.groupBoxFrom.Name = "groupBoxFrom";
			this.groupBoxFrom.Size = new Size(292, 54);
			this.groupBoxFrom.TabIndex = 19;
			this.groupBoxFrom.TabStop = false;
			this.groupBoxFrom.Text = "From";
			//
			// maskedTextBoxFrom
			//
			this.maskedTextBoxFrom.Location = new Point(177, 22);
			this.maskedTextBoxFrom.Mask = "00:00";
			this.maskedTextBoxFrom.Name = "maskedTextBoxFrom";
			this.maskedTextBoxFrom.Size = new Size(75, 19);
			this.maskedTextBoxFrom.TabIndex = 6;
			this.maskedTextBoxFrom.TextAlign = HorizontalAlignment.Center;
			this.maskedTextBoxFrom.ValidatingType = typeof(DateTime);
			//
			// dateTimePickerFromDate
			//
			this.dateTimePickerFromDate.CustomFormat = "";
			this.dateTimePickerFromDate.Location = new Point(15, 22);
			this.dateTimePickerFromDate.Name = "dateTimePickerFromDate";
			this.dateTimePickerFromDate.Size = new Size(156, 19);
			this.dateTimePickerFromDate.TabIndex = 4;
			//
			// checkBoxSelectTime
			//
			this.checkBoxSelectTime.AutoSize = true;
			this.checkBoxSelectTime.Location = new Point(13, 13);
			this.checkBoxSelectTime.Name = "checkBoxSelectTime";
			this.checkBoxSelectTime.Size = new Size(85, 16);
			this.checkBoxSelectTime.TabIndex = 21;
			this.checkBoxSelectTime.Text = "Select Time";
			this.checkBoxSelectTime.UseVisualStyleBackColor = true;
			this.checkBoxSelectTime.CheckedChanged += new EventHandler(this.checkBoxSelectTime_CheckedChanged);
			//
			// LogSelectConditionForm
			//
			this.AcceptButton = this.buttonOK;
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new Size(318, 506);
			this.ControlBox = false;
			this.Controls.Add(this.checkBoxSelectTime);
			this.Controls.Add(this.groupBoxTo);
			this.Controls.Add(this.groupBoxFrom);
			this.Controls.Add(this.checkBoxSlimText);
			this.Controls.Add(this.textBoxBody);
			this.Controls.Add(this.labelBody);
			this.Controls.Add(this.textBoxSubject);
			this.Controls.Add(this.labelSubject);
			this.Controls.Add(this.textBoxNodeCD);
			this.Controls.Add(this.labelNodeCD);
			this.Controls.Add(this.textBoxMessageCD);
			this.Controls.Add(this.labelMessageCD);
			this.Controls.Add(this.groupBoxMessageType);
			this.Controls.Add(this.groupBoxMessageStatus);
			this.Controls.Add(this.buttonAllClear);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LogSelectConditionForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Select Condition";
			this.Shown += new EventHandler(this.LogSelectConditionForm_Shown);
			this.groupBoxMessageStatus.ResumeLayout(false);
			this.groupBoxMessageStatus.PerformLayout();
			this.groupBoxMessageType.ResumeLayout(false);
			this.groupBoxMessageType.PerformLayout();
			this.groupBoxTo.ResumeLayout(false);
			this.groupBoxTo.PerformLayout();
			this.groupBoxFrom.ResumeLayout(false);
			this.groupBoxFrom.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
