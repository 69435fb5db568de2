/*
 * A modal dialog for the relay connection settings. The callback given to the constructor supplies
 * INIRelayENV. SetDialog copies its four values into the text boxes, and OK copies them back and
 * saves the INI file. SetDialog must be called before the dialog is shown, because INIRelayENV
 * stays unset until the callback runs. Cancel closes through its DialogResult and never touches
 * INIRelayENV.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Relay.Common;

namespace UCSLogViewer1
{
    /// <summary>
    /// Shows and edits the relay settings (URL, user, password, primary owner). OK writes them
    /// into INIRelayENV and saves its INI file; Cancel leaves them as they are.
    /// </summary>
    public class FormRelaySetting : FormBase
    {
        // リレー接続情報ロード時の処理
        private Action<FormRelaySetting> m_LoadRelaySetting;

        /// <summary>
        /// The four text boxes are made by doAddItem at tops 12, 40, 68 and 96, which places them
        /// 28 pixels apart.
        /// </summary>
        private TextBox textBoxRelayURL;
        private TextBox textBoxRelayUser;
        private TextBox textBoxRelayPassword;
        private TextBox textBoxPrimaryOwnerCD;
        private Button buttonOK;
        private Button buttonCancel;

        /// <param name="inLoadRelaySetting">called by SetDialog to set INIRelayENV</param>
        public FormRelaySetting(Action<FormRelaySetting> inLoadRelaySetting)
        {
            // The callback is only stored here; it first runs in SetDialog, so settings are loaded
            // each time the dialog is prepared.
            this.m_LoadRelaySetting = inLoadRelaySetting;
            this.InitializeComponent();
        }

        /// <summary>
        /// The callback is expected to assign this property; SetDialog and OK both dereference it.
        /// </summary>
        public INIRelayENV INIRelayENV { get; set; }

        /// <summary>
        /// Loads the settings through the callback and shows them in the controls.
        /// </summary>
        public void SetDialog()
        {
            // The callback must run before the reads below; if it leaves INIRelayENV null, the
            // next line throws.
            this.m_LoadRelaySetting(this);
            this.textBoxRelayURL.Text = this.INIRelayENV.RelayURL;
            this.textBoxRelayUser.Text = this.INIRelayENV.RelayUser;
            this.textBoxRelayPassword.Text = this.INIRelayENV.RelayPassword;
            this.textBoxPrimaryOwnerCD.Text = this.INIRelayENV.PrimaryOwnerCD;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.SetCursorWait();
            try
            {
                // The values are copied before Save, so Save writes what the user typed.
                this.INIRelayENV.RelayURL = this.textBoxRelayURL.Text;
                this.INIRelayENV.RelayUser = this.textBoxRelayUser.Text;
                this.INIRelayENV.RelayPassword = this.textBoxRelayPassword.Text;
                this.INIRelayENV.PrimaryOwnerCD = this.textBoxPrimaryOwnerCD.Text;
                this.INIRelayENV.Save();
                // DialogResult is set only after Save succeeds. If Save throws, the catch shows
                // the message and the dialog stays open for another try.
                this.DialogResult = DialogResult.OK;
                this.Close();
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
        /// The controls are laid out in code. AcceptButton and CancelButton let Enter and Esc act
        /// as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxRelayURL = this.doAddItem("Relay URL", 12);
            this.textBoxRelayUser = this.doAddItem("Relay User", 40);
            this.textBoxRelayPassword = this.doAddItem("Relay Password", 68);
            this.textBoxRelayPassword.UseSystemPasswordChar = true;
            this.textBoxPrimaryOwnerCD = this.doAddItem("Primary Owner CD", 96);

            this.buttonOK = new Button();
            this.buttonOK.Location = new Point(222, 132);
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel = new Button();
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(303, 132);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.Text = "Cancel";
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);

            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(390, 167);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Relay Setting";
        }

        /// <summary>
        /// Adds one labelled text box at the given height and returns the text box.
        /// </summary>
        private TextBox doAddItem(String inLabel, int inTop)
        {
            // The label sits 3 pixels below the text box top so its text lines up with the text
            // inside the box.
            Label label = new Label();
            label.Location = new Point(12, inTop + 3);
            label.Size = new Size(110, 19);
            label.Text = inLabel;
            TextBox textBox = new TextBox();
            textBox.Location = new Point(128, inTop);
            textBox.Size = new Size(250, 19);
            this.Controls.Add(label);
            this.Controls.Add(textBox);
            return textBox;
        }
    }
}
