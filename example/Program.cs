using System;
using System.Configuration;
using System.Windows.Forms;
using License.Library;
using License.UI;

namespace Example;

/// <summary>
/// The host program's part: a Manager for the software, Aktivieren while it holds no licence,
/// then Informationen.
/// </summary>
public static class Program
{
    private const int SoftwareId = 1;

    [STAThread]
    public static void Main()
    {
        Application.EnableVisualStyles();
        var manager = new Manager("Beispiel", ConfigurationManager.AppSettings["LicenseServer"]);
        if (manager.Lizenz is null)
        {
            new Aktivieren(manager, SoftwareId).ShowDialog();
        }
        Application.Run(new Informationen(manager));
    }
}
