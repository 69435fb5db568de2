/*
 * Base form with message helpers for the application's windows. The application code and message
 * resource are static and set only by the two-argument constructor. The main window must therefore
 * be built that way before any window calls ErrorMessage, InformationMessage or ResultMessage.
 * Each message helper first restores the normal cursor, so a box never appears under a wait cursor
 * left by a failed action.
 */
namespace lorrevia.com.Bridge.Common {
  using System;
  using System.Windows.Forms;

  /// <summary>
  /// Base of the windows of a Windows Forms application. The main window registers the
  /// application code and message resource; every window shows its messages from it.
  /// </summary>
  public class FormBase : Form {
    /// <summary>
    /// These are shared by every window; the two-argument constructor overwrites them each time it
    /// is used.
    /// </summary>
    private static string s_ApplicationCD;
    private static ResourceBase s_Resource;

    public FormBase() {
    }

    public FormBase(string inApplicationCD, ResourceBase inResource) {
      s_ApplicationCD = inApplicationCD;
      s_Resource = inResource;
    }

    protected void SetCursorWait() {
      // Cursor.Current changes the cursor at once, even while the UI thread is busy; this.Cursor
      // keeps the form's own cursor in step.
      Cursor.Current = Cursors.WaitCursor;
      this.Cursor = Cursors.WaitCursor;
    }

    protected void SetCursorNormal() {
      Cursor.Current = Cursors.Default;
      this.Cursor = Cursors.Default;
    }

    /// <summary>
    /// Only the exception's own text is shown, so this works without the message resource; the
    /// caption is whatever application code was registered.
    /// </summary>
    protected void ExceptionMessage(Exception inException) {
      SetCursorNormal();
      MessageBox.Show(this, inException.Message, s_ApplicationCD, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    protected void ErrorMessage(int inMessageNo, params string[] inArgs) {
      ResultMessage(MessageBoxButtons.OK, MessageBoxIcon.Error, inMessageNo, inArgs);
    }

    protected void InformationMessage(int inMessageNo, params string[] inArgs) {
      ResultMessage(MessageBoxButtons.OK, MessageBoxIcon.Information, inMessageNo, inArgs);
    }

    protected DialogResult ResultMessage(MessageBoxButtons inButtons, MessageBoxIcon inIcon, int inMessageNo, params string[] inArgs) {
      SetCursorNormal();
      return MessageBox.Show(this, s_Resource.GetMessage(inMessageNo, inArgs), s_ApplicationCD, inButtons, inIcon);
    }
  }
}
