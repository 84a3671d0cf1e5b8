/*
 * Collects a customer's name and e-mail and, on the button, sends them through Manager as a
 * register request together with this machine's hardware ID, the entry assembly's version and the
 * software ID. Manager then validates and stores the returned licence. The dialog sets
 * DialogResult.OK only after that whole call has finished; any failure goes to the configured
 * ErrorHandler and the form stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using License.Requests;

namespace License.UI
{
    using static Configuration;

    /// <summary>
    /// Requests a licence of the given RegisterType for a new customer. Closes with DialogResult.OK
    /// only after the server registered it.
    /// </summary>
    public class Register : Form
    {
        /// <summary>
        /// This is the caller's own Manager instance, so a licence stored by RegisterAsync shows up
        /// in the caller's Manager.Lizenz.
        /// </summary>
        private readonly Library.Manager _manager;
        private readonly int _softwareId;
        private readonly RegisterType _registerType;

        public Register(Library.Manager manager, int software_id, RegisterType registerType)
        {
            InitializeComponent();
            _manager = manager;
            _softwareId = software_id;
            _registerType = registerType;
        }

        #region Windows-Form-Designer

        private IContainer components;
        private Label LabelName;
        private TextBox TextBoxName;
        private Label LabelEmail;
        private TextBox TextBoxEmail;
        private Button ButtonRegistrieren;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LabelName = new Label();
            this.TextBoxName = new TextBox();
            this.LabelEmail = new Label();
            this.TextBoxEmail = new TextBox();
            this.ButtonRegistrieren = new Button();
            this.SuspendLayout();

            this.LabelName.AutoSize = true;
            this.LabelName.Location = new Point(10, 10);
            this.LabelName.Name = "LabelName";
            this.LabelName.Size = new Size(35, 13);
            this.LabelName.TabIndex = 0;
            this.LabelName.Text = "Name";

            this.TextBoxName.Location = new Point(10, 27);
            this.TextBoxName.Name = "TextBoxName";
            this.TextBoxName.Size = new Size(208, 20);
            this.TextBoxName.TabIndex = 1;

            this.LabelEmail.AutoSize = true;
            this.LabelEmail.Location = new Point(10, 50);
            this.LabelEmail.Name = "LabelEmail";
            this.LabelEmail.Size = new Size(36, 13);
            this.LabelEmail.TabIndex = 2;
            this.LabelEmail.Text = "E-Mail";

            this.TextBoxEmail.Location = new Point(10, 67);
            this.TextBoxEmail.Name = "TextBoxEmail";
            this.TextBoxEmail.Size = new Size(208, 20);
            this.TextBoxEmail.TabIndex = 3;

            this.ButtonRegistrieren.Location = new Point(128, 91);
            this.ButtonRegistrieren.Name = "ButtonRegistrieren";
            this.ButtonRegistrieren.Size = new Size(90, 27);
            this.ButtonRegistrieren.TabIndex = 4;
            this.ButtonRegistrieren.Text = "&Registrieren";
            this.ButtonRegistrieren.UseVisualStyleBackColor = true;
            this.ButtonRegistrieren.Click += new EventHandler(this.ButtonRegistrieren_Click);

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(223, 122);
            this.Controls.Add(this.LabelName);
            this.Controls.Add(this.TextBoxName);
            this.Controls.Add(this.LabelEmail);
            this.Controls.Add(this.TextBoxEmail);
            this.Controls.Add(this.ButtonRegistrieren);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Register";
            this.Text = "Demo Registrieren";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Ereignismethoden

        /// <summary>
        /// The button stays disabled while the request runs; text and state are restored after
        /// both success and failure.
        /// </summary>
        private async void ButtonRegistrieren_Click(object sender, EventArgs e)
        {
            var oldText = ButtonRegistrieren.Text;
            ButtonRegistrieren.Text = "Lädt...";
            ButtonRegistrieren.Enabled = false;
            try
            {
                // RegisterAsync posts to register, then to validate, then writes the registry, so
                // an exception from any of these lands in the catch below. When there is no entry
                // assembly, the version becomes int.MaxValue in all four parts.
                await _manager.RegisterAsync(new RegisterRequest()
                {
                    SoftwareId = _softwareId,
                    HardwareId = SystemInfo.GetSystemInfo(_manager.Name),
                    Version = Assembly.GetEntryAssembly()?.GetName().Version ?? new Version(int.MaxValue, int.MaxValue, int.MaxValue, int.MaxValue),
                    CustomerName = TextBoxName.Text,
                    CustomerEmail = TextBoxEmail.Text,
                    RegisterType = _registerType
                });

                MessageBox.Show("Ihre Demo Lizenz wurde erfolgreich registriert!", "Registrierung erfolgreich!",
                    MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                DialogResult = DialogResult.OK;
            }
            catch (Exception x)
            {
                // ErrorHandler resolves through the static import of Configuration. The tests put
                // a console-writing handler there.
                ErrorHandler.Run(x);
            }
            // This runs after both success and failure. On success, the DialogResult set above
            // already makes a modally shown form close.
            ButtonRegistrieren.Text = oldText;
            ButtonRegistrieren.Enabled = true;
        }

        #endregion
    }
}
