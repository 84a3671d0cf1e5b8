/*
 * Lets the user activate a licence for one software id by company name and key, or unlock a demo,
 * through the shared licence manager. The Load handler decides from the manager's current licence
 * and ShowDemo whether the demo button is offered. The two click handlers then build requests
 * carrying the software id, a hardware id derived from the manager's name and the entry assembly
 * version. Activation is gated by the shared text-changed check, and the demo path either calls
 * the manager directly or defers to the Register dialog. Any success sets DialogResult to OK so a
 * modal caller sees the outcome.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using System.Linq;
using License.Requests;

namespace License.UI
{
    using System.Drawing;
    using static Configuration;

    /// <summary>
    /// Form closes with DialogResult.OK only after a successful activation or demo unlock, whether
    /// unlocked here or through the Register dialog.
    /// </summary>
    public class Aktivieren : Form
    {
        /// <summary>
        /// Source of the current licence, of the product name used for the hardware id, and of the
        /// activate and demo calls.
        /// </summary>
        private readonly Library.Manager _manager;
        /// <summary>
        /// Sent with every request and passed on to the Register dialog.
        /// </summary>
        private readonly int _softwareId;
        /// <summary>
        /// The Load handler reads this only once, so it must be set before the form is shown to
        /// change the button's visibility.
        /// </summary>
        public bool ShowDemo { get; set; } = true;

        public Aktivieren(Library.Manager manager, int software_id)
        {
            InitializeComponent();
            _manager = manager;
            _softwareId = software_id;
        }

        #region Windows-Form-Designer

        private IContainer components;
        private Label LabelFirmenname;
        private TextBox TextBoxFirmenname;
        private Button ButtonAktivieren;
        private Label LabelLizenz;
        private TextBox TextBoxLizenz;
        private Button ButtonDemoFreischalten;
        private Button btnInformationen;

        /// <summary>
        /// The null check is needed because InitializeComponent never creates the components
        /// container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose (disposing);
        }

        private void InitializeComponent()
        {
            this.LabelFirmenname = new Label();
            this.TextBoxFirmenname = new TextBox();
            this.ButtonAktivieren = new Button();
            this.LabelLizenz = new Label();
            this.TextBoxLizenz = new TextBox();
            this.ButtonDemoFreischalten = new Button();
            this.btnInformationen = new Button();
            this.SuspendLayout();
            
            this.LabelFirmenname.AutoSize = true;
            this.LabelFirmenname.Location = new Point(10, 10);
            this.LabelFirmenname.Name = "LabelFirmenname";
            this.LabelFirmenname.Size = new Size(64, 13);
            this.LabelFirmenname.TabIndex = 6;
            this.LabelFirmenname.Text = "Firmenname";
            
            this.TextBoxFirmenname.Location = new Point(10, 27);
            this.TextBoxFirmenname.Name = "TextBoxFirmenname";
            this.TextBoxFirmenname.Size = new Size(208, 20);
            this.TextBoxFirmenname.TabIndex = 7;
            this.TextBoxFirmenname.TextChanged += new EventHandler(this.TextBoxLizenz_TextChanged);
            
            this.ButtonAktivieren.Location = new Point(141, 91);
            this.ButtonAktivieren.Name = "ButtonAktivieren";
            this.ButtonAktivieren.Size = new Size(76, 27);
            this.ButtonAktivieren.TabIndex = 10;
            this.ButtonAktivieren.Text = "&Aktivieren";
            this.ButtonAktivieren.UseVisualStyleBackColor = true;
            this.ButtonAktivieren.Click += new EventHandler(this.ButtonLizenzAktivieren_Click);
            
            this.LabelLizenz.AutoSize = true;
            this.LabelLizenz.Location = new Point(10, 50);
            this.LabelLizenz.Name = "LabelLizenz";
            this.LabelLizenz.Size = new Size(80, 13);
            this.LabelLizenz.TabIndex = 8;
            this.LabelLizenz.Text = "Lizenzschlüssel";
            
            this.TextBoxLizenz.Location = new Point(10, 67);
            this.TextBoxLizenz.Name = "TextBoxLizenz";
            this.TextBoxLizenz.Size = new Size(208, 20);
            this.TextBoxLizenz.TabIndex = 9;
            this.TextBoxLizenz.TextChanged += new EventHandler(this.TextBoxLizenz_TextChanged);
            
            this.ButtonDemoFreischalten.Location = new Point(19, 92);
            this.ButtonDemoFreischalten.Name = "ButtonDemoFreischalten";
            this.ButtonDemoFreischalten.Size = new Size(117, 26);
            this.ButtonDemoFreischalten.TabIndex = 11;
            this.ButtonDemoFreischalten.Text = "Demo freischalten";
            this.ButtonDemoFreischalten.UseVisualStyleBackColor = true;
            this.ButtonDemoFreischalten.Click += new EventHandler(this.ButtonDemoFreischalten_Click);
            
            this.btnInformationen.BackgroundImage = License.UI_Framework.Properties.Resources.Information_6227_32x_exp;
            this.btnInformationen.BackgroundImageLayout = ImageLayout.Stretch;
            this.btnInformationen.FlatAppearance.BorderSize = 0;
            this.btnInformationen.FlatStyle = FlatStyle.Flat;
            this.btnInformationen.Location = new Point(206, 1);
            this.btnInformationen.Name = "btnInformationen";
            this.btnInformationen.Size = new Size(16, 16);
            this.btnInformationen.TabIndex = 12;
            this.btnInformationen.UseVisualStyleBackColor = true;
            this.btnInformationen.Click += new EventHandler(this.btnInformationen_Click);
            
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(223, 122);
            this.Controls.Add(this.btnInformationen);
            this.Controls.Add(this.ButtonDemoFreischalten);
            this.Controls.Add(this.LabelFirmenname);
            this.Controls.Add(this.TextBoxFirmenname);
            this.Controls.Add(this.ButtonAktivieren);
            this.Controls.Add(this.LabelLizenz);
            this.Controls.Add(this.TextBoxLizenz);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Aktivieren";
            this.Text = "Lizenz Aktivieren";
            this.Load += new EventHandler(this.LizenzAktivieren_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Ereignismethoden

        /// <summary>
        /// The button stays disabled while the request runs, so a second click cannot send it
        /// twice. Text and state are restored after both success and failure.
        /// </summary>
        private async void ButtonLizenzAktivieren_Click(object sender, EventArgs e)
        {
            var btnOldText = ButtonAktivieren.Text;
            ButtonAktivieren.Text = "Lädt...";
            ButtonAktivieren.Enabled = false;
            try
            {
                // GetEntryAssembly can return null, for example when there is no managed entry
                // point; the version then falls back to int.MaxValue in all four parts instead of
                // throwing.
                await _manager.ActivateAsync(new ActivateRequest()
                {
                    SoftwareId = _softwareId,
                    CustomerActivationName = TextBoxFirmenname.Text,
                    License = TextBoxLizenz.Text,
                    HardwareId = SystemInfo.GetSystemInfo(_manager.Name),
                    Version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue)
                });
                
                MessageBox.Show("Die Lizenz wurde erfolgreich aktiviert!", "Aktivierung erfolgreich!", 
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    
                // Setting DialogResult closes a modal form once this handler returns, so the
                // button restore below still runs; on failure the dialog stays open for another
                // try.
                DialogResult = DialogResult.OK;
            }
            catch (Exception x)
            {
                ErrorHandler.Run(x);
            }
            ButtonAktivieren.Text = btnOldText;
            ButtonAktivieren.Enabled = true;
        }

        /// <summary>
        /// Shared by both text boxes. Activation needs a company name and a 29-character key with
        /// exactly four hyphens, e.g. five blocks of five: 25 + 4 = 29. Hyphen positions are not
        /// checked.
        /// </summary>
        private void TextBoxLizenz_TextChanged(object sender, EventArgs e)
        {
            // For example, a 29-character key with only three hyphens leaves the button disabled.
            var count = TextBoxLizenz.Text.Count(x => x == '-');
            ButtonAktivieren.Enabled = TextBoxFirmenname.Text.Length > 0 && TextBoxLizenz.Text.Length == 29 && count == 4;
        }

        private async void ButtonDemoFreischalten_Click(object sender, EventArgs e)
        {
            // Guards against clicks made in code while the button is hidden.
            if (ShowDemo == false) return;
            const int demoTypeId = 4;
            // An existing demo licence is unlocked directly. With no licence, the demo is
            // requested through registration.
            if (_manager.Lizenz is not null && _manager.Lizenz.LicenseType.LicenseTypeId == demoTypeId)
            {
                //Freischalten
                var oldText = ButtonDemoFreischalten.Text;
                ButtonDemoFreischalten.Text = "Lädt...";
                ButtonDemoFreischalten.Enabled = false;
                // Unlike activation, the demo request carries no company name or key, only the
                // software id, hardware id and version.
                BaseRequest request = new()
                {
                    SoftwareId = _softwareId,
                    HardwareId = SystemInfo.GetSystemInfo(_manager.Name),
                    Version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(int.MaxValue,int.MaxValue,int.MaxValue,int.MaxValue)
                };
                try
                {
                    await _manager.DemoAsync(request);
                    MessageBox.Show("Ihre Demo Lizenz wurde erfolgreich aktiviert", "Erfolgreiche Aktivierung", 
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception x)
                {
                    ErrorHandler.Run(x);
                }
                ButtonDemoFreischalten.Text = oldText;
                ButtonDemoFreischalten.Enabled = true;
            }
            else
            {
                // The result of the registration dialog is passed through, so a successful
                // registration also closes this dialog.
                using var frm = new Register(_manager, _softwareId, RegisterType.DEMO) { Icon = Icon };
                // The using declaration disposes the Register form when this handler ends.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    DialogResult = DialogResult.OK;
                }
            }
        }
        #endregion

        /// <summary>
        /// Runs before the form is first shown; later changes to ShowDemo do not update the button,
        /// though the click guard still reads them.
        /// </summary>
        private void LizenzAktivieren_Load(object sender, EventArgs e)
        {
            ButtonDemoFreischalten.Visible = ShowDemo;
            ButtonDemoFreischalten.Enabled = ShowDemo;
            // The literal 4 must match demoTypeId in the demo click handler. Any other licence
            // type hides the demo button even when ShowDemo is true.
            if (_manager.Lizenz is not null && _manager.Lizenz.LicenseType.LicenseTypeId != 4)
            {
                this.ButtonDemoFreischalten.Enabled = false;
                this.ButtonDemoFreischalten.Visible = false;
            }
            
        }

        private void btnInformationen_Click(object sender, EventArgs e)
        {
            // Shown modally with this form's icon and disposed when the handler ends.
            using var hardwareInfo = new HardwareInformationen(_manager);
            hardwareInfo.Icon = this.Icon;
            hardwareInfo.ShowDialog();
        }
    }
}
