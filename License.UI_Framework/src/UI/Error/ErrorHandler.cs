using System;
using System.Windows.Forms;

namespace License.UI.Error;

/// <summary>
/// Shows the errors that the dialogs catch: on standard error, or after Visual() in a MessageBox.
/// </summary>
public class ErrorHandler
{
    private Action<Exception> _show = x => Console.Error.WriteLine(x.Message);

    public ErrorHandler Visual()
    {
        _show = x => MessageBox.Show(x.Message, "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
        return this;
    }

    public void Run(Exception exception) => _show(exception);
}
