using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.Json;
using System.Threading;
using System.Windows.Forms;
using License;
using License.Library;
using License.Library.Exceptions;
using License.UI;
using License.UI.Error;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace License.Tests;

/// <summary>
/// Each test runs the dialogs as the example joins them, against the licence-server stand-in on a
/// free loopback port; the stand-in refuses every request.
/// </summary>
public class LicenseTests : IDisposable
{
    /// <summary>
    /// Five groups of five with four hyphens make 29 characters.
    /// </summary>
    private const string Key = "ABCDE-12345-FGHIJ-67890-KLMNO";
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own registry subkey, which
    /// Dispose deletes again.
    /// </summary>
    private readonly string _name = "Test-" + Guid.NewGuid().ToString("N");
    private readonly string _address;
    private readonly StringWriter _requests = new();
    /// <summary>
    /// The default ErrorHandler writes here once Console.SetError is called below.
    /// </summary>
    private readonly StringWriter _errors = new();
    private readonly HttpListener _standIn;

    public LicenseTests()
    {
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        _address = $"http://127.0.0.1:{((IPEndPoint)free.LocalEndpoint).Port}/";
        free.Stop();
        _standIn = LicenseServer.Program.Start(_address, _requests);
        // Without a Visual handler, errors go to the console instead of a MessageBox that would
        // block the test.
        Configuration.ErrorHandler = new ErrorHandler();
        Console.SetError(_errors);
    }

    public void Dispose()
    {
        _standIn.Stop();
        // With false, a missing subkey does not throw; this covers tests that never wrote one.
        Manager.RegistryBase.DeleteSubKeyTree(_name, false);
    }

    /// <summary>
    /// Reads a private designer field by name. A misspelt name makes GetField return null, so the
    /// test fails with a NullReferenceException.
    /// </summary>
    private static T Field<T>(Form form, string name) =>
        (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

    /// <summary>
    /// DoEvents processes pending window messages, which lets the async click handler go on to its
    /// end. The loop stops once an error was written and the button is enabled again, or after 15
    /// seconds; the assertions then fail if neither happened.
    /// </summary>
    private void PumpUntilError(Button button)
    {
        var end = DateTime.Now.AddSeconds(15);
        while ((_errors.ToString().Length == 0 || !button.Enabled) && DateTime.Now < end)
        {
            Application.DoEvents();
            Thread.Sleep(10);
        }
    }

    [Fact]
    public void ActivationReachesTheServerAndIsRefused()
    {
        var manager = new Manager(_name, _address);
        using var form = new Aktivieren(manager, 7);
        form.Show();
        Field<TextBox>(form, "TextBoxFirmenname").Text = "Beispiel GmbH";
        Field<TextBox>(form, "TextBoxLizenz").Text = Key;
        var button = Field<Button>(form, "ButtonAktivieren");
        button.PerformClick();
        PumpUntilError(button);

        // The expected text puts ActivateRequest's fields before BaseRequest's and stops before
        // "version", so it does not depend on the test assembly's version.
        Assert.Contains($"POST /activate {{\"customer_activation_name\":\"Beispiel GmbH\",\"license\":\"{Key}\",\"software_id\":7,\"hardware_id\":\"{manager.HardwareId}\"", _requests.ToString());
        Assert.Contains("lehnt jede Anfrage ab", _errors.ToString());
        Assert.Equal("&Aktivieren", button.Text);
        Assert.NotEqual(DialogResult.OK, form.DialogResult);
        Assert.Null(manager.Lizenz);
        // A new Manager reads the registry again, so this checks that nothing was stored there.
        Assert.Null(new Manager(_name, _address).Lizenz);
    }

    [Fact]
    public void ActivationNeedsCompanyAndKeyOf29CharactersWithFourHyphens()
    {
        using var form = new Aktivieren(new Manager(_name, _address), 7);
        bool Enabled(string company, string key)
        {
            Field<TextBox>(form, "TextBoxFirmenname").Text = company;
            Field<TextBox>(form, "TextBoxLizenz").Text = key;
            return Field<Button>(form, "ButtonAktivieren").Enabled;
        }

        Assert.True(Enabled("Beispiel GmbH", Key));
        Assert.False(Enabled("", Key));
        // The fourth hyphen is replaced by X: still 29 characters, but only three hyphens.
        Assert.False(Enabled("Beispiel GmbH", "ABCDE-12345-FGHIJ-67890XKLMNO"));
        // Dropping the first character leaves 28 characters with all four hyphens.
        Assert.False(Enabled("Beispiel GmbH", Key.Substring(1)));
    }

    [Fact]
    public void DemoWithoutLicenceGoesThroughRegistrationAndIsRefused()
    {
        var manager = new Manager(_name, _address);
        using var form = new Aktivieren(manager, 7);
        form.Show();
        var clicked = false;
        var end = DateTime.Now.AddSeconds(15);
        // The demo button is expected to return only after the Register dialog opened from it is
        // closed. A Forms timer still ticks inside that dialog's message loop, so the timer fills
        // in the dialog and closes it.
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (_, _) =>
        {
            // SingleOrDefault throws if more than one Register form is open.
            var register = Application.OpenForms.OfType<Register>().SingleOrDefault();
            if (register is null) return;
            var button = Field<Button>(register, "ButtonRegistrieren");
            if (!clicked)
            {
                Field<TextBox>(register, "TextBoxName").Text = "Erika Muster";
                Field<TextBox>(register, "TextBoxEmail").Text = "erika@example.org";
                button.PerformClick();
                clicked = true;
            }
            else if ((_errors.ToString().Length > 0 && button.Enabled) || DateTime.Now > end)
            {
                timer.Stop();
                register.Close();
            }
        };
        timer.Start();
        Field<Button>(form, "ButtonDemoFreischalten").PerformClick();

        // RegisterType.DEMO is serialized as its number, 0.
        Assert.Contains("POST /register {\"customer_name\":\"Erika Muster\",\"customer_email\":\"erika@example.org\",\"register_type\":0,\"software_id\":7", _requests.ToString());
        Assert.Contains("lehnt jede Anfrage ab", _errors.ToString());
        Assert.NotEqual(DialogResult.OK, form.DialogResult);
        Assert.Null(manager.Lizenz);
    }

    [Fact]
    public void InformationenWithoutLicenceIsCoveredAndCannotDeactivate()
    {
        using var form = new Informationen(new Manager(_name, _address));
        form.Show();
        foreach (var label in new[] { "lblLicenseValue", "lblLicenseTypeValue", "lblRunsUntilValue", "lblUpdatesUntilValue", "lblSoftwareValue", "lblCustomerNameValue", "lblCustomerMailValue", "lblCustomerIdValue" })
        {
            Assert.Equal(string.Empty, Field<Label>(form, label).Text);
        }
        var overlay = Assert.IsType<Panel>(form.Controls[0]);
        Assert.Equal(DockStyle.Fill, overlay.Dock);
        Assert.Equal("Keine Lizenz aktiviert", overlay.Controls[0].Text);

        var deactivate = Field<Button>(form, "btnDeactivate");
        deactivate.PerformClick();
        PumpUntilError(deactivate);
        Assert.Contains("keine Lizenz aktiviert", _errors.ToString());
        Assert.False(form.IsDisposed);
    }

    [Fact]
    public void HardwareInformationenShowsTheManagersFacts()
    {
        var manager = new Manager(_name, _address);
        using var form = new HardwareInformationen(manager);

        Assert.Equal(manager.HardwareId, Field<Label>(form, "lblHardwareIdValue").Text);
        Assert.Equal(Manager.RegistryBase.Name, Field<Label>(form, "lblRegistryBaseValue").Text);
        Assert.Equal(_name, Field<Label>(form, "lblSoftwareNameValue").Text);
        Assert.Equal(typeof(Manager).Assembly.GetName().Version.ToString(), Field<Label>(form, "lblLicenseVersionValue").Text);
        // GetSystemInfo keeps the first 16 hex digits of the hash.
        Assert.Equal(16, manager.HardwareId.Length);
        Assert.Equal(manager.HardwareId, SystemInfo.GetSystemInfo(_name));
        Assert.NotEqual(manager.HardwareId, SystemInfo.GetSystemInfo(_name + "2"));
    }

    [Fact]
    public void UnreadableStoredLicenceRaisesRegistryException()
    {
        using (var key = Manager.RegistryBase.CreateSubKey(_name))
        {
            // The value name has to match the one Manager reads; the text is not valid JSON.
            key.SetValue("Lizenz", "keine Lizenz");
        }

        var x = Assert.Throws<RegistryException>(() => new Manager(_name, _address));
        // Manager's UseKey wraps the deserializer's JsonException in a RegistryException.
        // IsAssignableFrom also accepts a subclass of JsonException.
        Assert.IsAssignableFrom<JsonException>(x.InnerException);
    }

    [Fact]
    public void FeatureWhoseValuesDoNotMatchItsChecksumFailsValidation()
    {
        // A one-character checksum can never equal the 64-digit hash, whatever the values are.
        var feature = new Feature { FeatureId = 1, Name = "Export", Amount = 5, Checksum = "0" };

        Assert.Throws<InvalidDataException>(feature.ValidateIntegrity);
    }
}
