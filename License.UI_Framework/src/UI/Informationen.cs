/*
 * Shows the licence held by the given manager in a fixed-size dialog: key, type, validity dates,
 * software, customer data and a grid of features. The constructor fills the labels and grid once
 * from manager.Lizenz. Without a licence, it blanks the labels, disables the group boxes and lays
 * a grey overlay with a notice over the whole form. The deactivate button awaits the manager's
 * deactivation and closes the dialog on success. The information button opens a
 * HardwareInformationen dialog for the same manager. Nothing is refreshed after construction, so
 * the dialog shows the licence as it was when built.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using License.UI_Framework;
using License.UI_Framework.Properties;

namespace License.UI
{
    public class Informationen : Form
    {
        /// <summary>
        /// Kept from the constructor so the button handlers can deactivate through, and pass on,
        /// the same manager the dialog was filled from.
        /// </summary>
        private readonly Library.Manager _manager;
        private IContainer components = null;
        private DataGridView dgvFeatures;
        private Label lblLizenz;
        private Label lblCustomerName;
        private Label lblCustomerMail;
        private Label lblCustomerId;
        private Label lblLicenseType;
        private Label lblRunsUntil;
        private Label lblUpdatesUntil;
        private GroupBox gbLicense;
        private Label lblSoftware;
        private GroupBox gbCustomer;
        private GroupBox gbFeatures;
        private Label lblSoftwareValue;
        private Label lblUpdatesUntilValue;
        private Label lblRunsUntilValue;
        private Label lblLicenseTypeValue;
        private Label lblLicenseValue;
        private Label lblCustomerMailValue;
        private Label lblCustomerNameValue;
        private Label lblCustomerIdValue;
        private Button btnDeactivate;
        private Button btnInformationen;
        private DataGridViewTextBoxColumn FId;
        private DataGridViewTextBoxColumn FName;
        private DataGridViewTextBoxColumn FAmount;

        public Informationen(Library.Manager manager)
        {
            // Must run first, because it creates every control the lines below write to; touching
            // a label or the grid earlier would throw a NullReferenceException.
            InitializeComponent();

            _manager = manager;

            // Starts the feature grid empty, so the indices returned by Rows.Add below count from
            // zero with one row per feature. The designer also turns off user-added rows, so no
            // extra blank row is mixed in.
            dgvFeatures.Rows.Clear();

            if (manager.Lizenz != null)
            {
                lblLicenseValue.Text = manager.Lizenz.Key;
                lblLicenseTypeValue.Text = manager.Lizenz.LicenseType.Name;
                // A date is shown only for time-limited types with a set date; DateTime.MinValue
                // counts as unset, so both it and unlimited types read "Unbegrenzt".
                lblRunsUntilValue.Text = manager.Lizenz.LicenseType.TimeLimited && manager.Lizenz.RunsUntil != DateTime.MinValue ? manager.Lizenz.RunsUntil.ToString("dd.MM.yyyy") : "Unbegrenzt";
                lblUpdatesUntilValue.Text = manager.Lizenz.LicenseType.TimeLimited && manager.Lizenz.UpdatesUntil != DateTime.MinValue ? manager.Lizenz.UpdatesUntil.ToString("dd.MM.yyyy") : "Unbegrenzt";
                lblSoftwareValue.Text = manager.Lizenz.Software.Name;

                lblCustomerNameValue.Text = manager.Lizenz.CustomerName;
                lblCustomerMailValue.Text = manager.Lizenz.CustomerEmail;
                // A customer id of zero or below is treated as not given.
                lblCustomerIdValue.Text = manager.Lizenz.CustomerId > 0 ? manager.Lizenz.CustomerId.ToString() : "Nicht angegeben";

                foreach (var feature in manager.Lizenz.Features)
                {
                    // Rows.Add returns the new row's index, which is kept so the row can be
                    // coloured red if validation fails. The row is added before validation, so
                    // failing features still appear.
                    var i = dgvFeatures.Rows.Add(feature.FeatureId, feature.Name, feature.Amount);
                    // Any exception from the integrity check only colours the row; it is swallowed
                    // and the loop goes on with the next feature.
                    try
                    {
                        feature.ValidateIntegrity();
                    }
                    catch (Exception)
                    {
                        dgvFeatures.Rows[i].DefaultCellStyle.BackColor = System.Drawing.Color.Red;
                    }
                }
            }
            else
            {
                // Clears the designer placeholder texts such as "XX.XX.XXXX" so they never show
                // without a licence.
                foreach (var valueLabel in new Label[] { lblLicenseValue, lblLicenseTypeValue, lblRunsUntilValue, lblUpdatesUntilValue, lblSoftwareValue, lblCustomerNameValue, lblCustomerMailValue, lblCustomerIdValue })
                {
                    valueLabel.Text = string.Empty;
                }

                gbCustomer.Enabled = false;
                gbFeatures.Enabled = false;
                gbLicense.Enabled = false;

                // The half-transparent overlay is docked to fill and brought to front, so it
                // covers the whole dialog, including both buttons, which are not disabled
                // themselves.
                var panel = new Panel
                {
                    Dock = DockStyle.Fill,
                    BackColor = System.Drawing.Color.FromArgb(150, System.Drawing.Color.Gray)
                };

                // Controls added later sit behind earlier ones in the z-order, which is why
                // BringToFront is called once the label is in place.
                Controls.Add(panel);

                var lbl = new Label
                {
                    Text = "Keine Lizenz aktiviert",
                    AutoSize = false,
                    TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Fill,
                };

                panel.Controls.Add(lbl);
                panel.BringToFront();
            }
        }

        /// <summary>
        /// Errors are caught here because an exception escaping an async void handler would not
        /// reach the caller. The dialog closes only after deactivation succeeds.
        /// </summary>
        private async void btnDeactivate_Click(object sender, EventArgs e)
        {
            try
            {
                await _manager.DeactivateAsync();

                // Reached only when the awaited deactivation finished without throwing.
                MessageBox.Show("Die Lizenz wurde erfolgreich deaktiviert!", "Erfolg", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Close();
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with its old data, since Close is skipped.
                Configuration.ErrorHandler.Run(ex);
            }
        }

        private void btnInformationen_Click(object sender, EventArgs e)
        {
            // ShowDialog does not dispose the form when it closes, so the using declaration
            // disposes it when this handler returns. The icon is copied over so both windows look
            // alike.
            using var hardwareInfo = new HardwareInformationen(_manager)
            {
                Icon = Icon
            };
            hardwareInfo.ShowDialog();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the component container is released here; the base class disposes the child
            // controls in Controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed layout. The BeginInit and SuspendLayout calls at the top pair with
        /// EndInit and ResumeLayout at the end, so layout is done once after all properties are
        /// set. The grid is disabled, and the constructor overwrites or clears every placeholder
        /// value text set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvFeatures = new System.Windows.Forms.DataGridView();
            this.lblLizenz = new System.Windows.Forms.Label();
            this.lblCustomerName = new System.Windows.Forms.Label();
            this.lblCustomerMail = new System.Windows.Forms.Label();
            this.lblCustomerId = new System.Windows.Forms.Label();
            this.lblLicenseType = new System.Windows.Forms.Label();
            this.lblRunsUntil = new System.Windows.Forms.Label();
            this.lblUpdatesUntil = new System.Windows.Forms.Label();
            this.gbLicense = new System.Windows.Forms.GroupBox();
            this.lblSoftwareValue = new System.Windows.Forms.Label();
            this.lblUpdatesUntilValue = new System.Windows.Forms.Label();
            this.lblRunsUntilValue = new System.Windows.Forms.Label();
            this.lblLicenseTypeValue = new System.Windows.Forms.Label();
            this.lblLicenseValue = new System.Windows.Forms.Label();
            this.lblSoftware = new System.Windows.Forms.Label();
            this.gbCustomer = new System.Windows.Forms.GroupBox();
            this.lblCustomerIdValue = new System.Windows.Forms.Label();
            this.lblCustomerMailValue = new System.Windows.Forms.Label();
            this.lblCustomerNameValue = new System.Windows.Forms.Label();
            this.gbFeatures = new System.Windows.Forms.GroupBox();
            this.btnDeactivate = new System.Windows.Forms.Button();
            this.btnInformationen = new System.Windows.Forms.Button();
            this.FId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FAmount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFeatures)).BeginInit();
            this.gbLicense.SuspendLayout();
            this.gbCustomer.SuspendLayout();
            this.gbFeatures.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvFeatures
            // 
            this.dgvFeatures.AllowUserToAddRows = false;
            this.dgvFeatures.AllowUserToDeleteRows = false;
            this.dgvFeatures.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvFeatures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvFeatures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FId,
            this.FName,
            this.FAmount});
            this.dgvFeatures.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvFeatures.Enabled = false;
            this.dgvFeatures.Location = new System.Drawing.Point(3, 16);
            this.dgvFeatures.Name = "dgvFeatures";
            this.dgvFeatures.Size = new System.Drawing.Size(586, 142);
            this.dgvFeatures.TabIndex = 0;
            // 
            // lblLizenz
            // 
            this.lblLizenz.AutoSize = true;
            this.lblLizenz.Location = new System.Drawing.Point(30, 16);
            this.lblLizenz.Name = "lblLizenz";
            this.lblLizenz.Size = new System.Drawing.Size(40, 13);
            this.lblLizenz.TabIndex = 1;
            this.lblLizenz.Text = "Lizenz:";
            // 
            // lblCustomerName
            // 
            this.lblCustomerName.AutoSize = true;
            this.lblCustomerName.Location = new System.Drawing.Point(21, 16);
            this.lblCustomerName.Name = "lblCustomerName";
            this.lblCustomerName.Size = new System.Drawing.Size(73, 13);
            this.lblCustomerName.TabIndex = 2;
            this.lblCustomerName.Text = "Kundenname:";
            // 
            // lblCustomerMail
            // 
            this.lblCustomerMail.AutoSize = true;
            this.lblCustomerMail.Location = new System.Drawing.Point(21, 36);
            this.lblCustomerMail.Name = "lblCustomerMail";
            this.lblCustomerMail.Size = new System.Drawing.Size(71, 13);
            this.lblCustomerMail.TabIndex = 3;
            this.lblCustomerMail.Text = "Kundenemail:";
            // 
            // lblCustomerId
            // 
            this.lblCustomerId.AutoSize = true;
            this.lblCustomerId.Location = new System.Drawing.Point(6, 57);
            this.lblCustomerId.Name = "lblCustomerId";
            this.lblCustomerId.Size = new System.Drawing.Size(84, 13);
            this.lblCustomerId.TabIndex = 4;
            this.lblCustomerId.Text = "Kundennummer:";
            // 
            // lblLicenseType
            // 
            this.lblLicenseType.AutoSize = true;
            this.lblLicenseType.Location = new System.Drawing.Point(18, 36);
            this.lblLicenseType.Name = "lblLicenseType";
            this.lblLicenseType.Size = new System.Drawing.Size(52, 13);
            this.lblLicenseType.TabIndex = 5;
            this.lblLicenseType.Text = "Lizenzart:";
            // 
            // lblRunsUntil
            // 
            this.lblRunsUntil.AutoSize = true;
            this.lblRunsUntil.Location = new System.Drawing.Point(15, 57);
            this.lblRunsUntil.Name = "lblRunsUntil";
            this.lblRunsUntil.Size = new System.Drawing.Size(54, 13);
            this.lblRunsUntil.TabIndex = 6;
            this.lblRunsUntil.Text = "Gültig Bis:";
            // 
            // lblUpdatesUntil
            // 
            this.lblUpdatesUntil.AutoSize = true;
            this.lblUpdatesUntil.Location = new System.Drawing.Point(5, 78);
            this.lblUpdatesUntil.Name = "lblUpdatesUntil";
            this.lblUpdatesUntil.Size = new System.Drawing.Size(67, 13);
            this.lblUpdatesUntil.TabIndex = 7;
            this.lblUpdatesUntil.Text = "Updates Bis:";
            // 
            // gbLicense
            // 
            this.gbLicense.Controls.Add(this.lblSoftwareValue);
            this.gbLicense.Controls.Add(this.lblUpdatesUntilValue);
            this.gbLicense.Controls.Add(this.lblRunsUntilValue);
            this.gbLicense.Controls.Add(this.lblLicenseTypeValue);
            this.gbLicense.Controls.Add(this.lblLicenseValue);
            this.gbLicense.Controls.Add(this.lblSoftware);
            this.gbLicense.Controls.Add(this.lblUpdatesUntil);
            this.gbLicense.Controls.Add(this.lblLizenz);
            this.gbLicense.Controls.Add(this.lblRunsUntil);
            this.gbLicense.Controls.Add(this.lblLicenseType);
            this.gbLicense.Location = new System.Drawing.Point(12, 22);
            this.gbLicense.Name = "gbLicense";
            this.gbLicense.Size = new System.Drawing.Size(285, 118);
            this.gbLicense.TabIndex = 7;
            this.gbLicense.TabStop = false;
            this.gbLicense.Text = "Lizenz";
            // 
            // lblSoftwareValue
            // 
            this.lblSoftwareValue.AutoSize = true;
            this.lblSoftwareValue.Location = new System.Drawing.Point(71, 99);
            this.lblSoftwareValue.Name = "lblSoftwareValue";
            this.lblSoftwareValue.Size = new System.Drawing.Size(78, 13);
            this.lblSoftwareValue.TabIndex = 13;
            this.lblSoftwareValue.Text = "Programm XXX";
            // 
            // lblUpdatesUntilValue
            // 
            this.lblUpdatesUntilValue.AutoSize = true;
            this.lblUpdatesUntilValue.Location = new System.Drawing.Point(71, 78);
            this.lblUpdatesUntilValue.Name = "lblUpdatesUntilValue";
            this.lblUpdatesUntilValue.Size = new System.Drawing.Size(69, 13);
            this.lblUpdatesUntilValue.TabIndex = 12;
            this.lblUpdatesUntilValue.Text = "XX.XX.XXXX";
            // 
            // lblRunsUntilValue
            // 
            this.lblRunsUntilValue.AutoSize = true;
            this.lblRunsUntilValue.Location = new System.Drawing.Point(71, 57);
            this.lblRunsUntilValue.Name = "lblRunsUntilValue";
            this.lblRunsUntilValue.Size = new System.Drawing.Size(69, 13);
            this.lblRunsUntilValue.TabIndex = 11;
            this.lblRunsUntilValue.Text = "XX.XX.XXXX";
            // 
            // lblLicenseTypeValue
            // 
            this.lblLicenseTypeValue.AutoSize = true;
            this.lblLicenseTypeValue.Location = new System.Drawing.Point(71, 36);
            this.lblLicenseTypeValue.Name = "lblLicenseTypeValue";
            this.lblLicenseTypeValue.Size = new System.Drawing.Size(97, 13);
            this.lblLicenseTypeValue.TabIndex = 10;
            this.lblLicenseTypeValue.Text = "Kostenlose Version";
            // 
            // lblLicenseValue
            // 
            this.lblLicenseValue.AutoSize = true;
            this.lblLicenseValue.Location = new System.Drawing.Point(71, 16);
            this.lblLicenseValue.Name = "lblLicenseValue";
            this.lblLicenseValue.Size = new System.Drawing.Size(194, 13);
            this.lblLicenseValue.TabIndex = 9;
            this.lblLicenseValue.Text = "XXXXX-XXXXX-XXXXX-XXXXX-XXXXX";
            // 
            // lblSoftware
            // 
            this.lblSoftware.AutoSize = true;
            this.lblSoftware.Location = new System.Drawing.Point(18, 99);
            this.lblSoftware.Name = "lblSoftware";
            this.lblSoftware.Size = new System.Drawing.Size(52, 13);
            this.lblSoftware.TabIndex = 8;
            this.lblSoftware.Text = "Software:";
            // 
            // gbCustomer
            // 
            this.gbCustomer.Controls.Add(this.lblCustomerIdValue);
            this.gbCustomer.Controls.Add(this.lblCustomerMailValue);
            this.gbCustomer.Controls.Add(this.lblCustomerNameValue);
            this.gbCustomer.Controls.Add(this.lblCustomerMail);
            this.gbCustomer.Controls.Add(this.lblCustomerName);
            this.gbCustomer.Controls.Add(this.lblCustomerId);
            this.gbCustomer.Location = new System.Drawing.Point(316, 22);
            this.gbCustomer.Name = "gbCustomer";
            this.gbCustomer.Size = new System.Drawing.Size(266, 87);
            this.gbCustomer.TabIndex = 8;
            this.gbCustomer.TabStop = false;
            this.gbCustomer.Text = "Kunde";
            // 
            // lblCustomerIdValue
            // 
            this.lblCustomerIdValue.AutoSize = true;
            this.lblCustomerIdValue.Location = new System.Drawing.Point(95, 57);
            this.lblCustomerIdValue.Name = "lblCustomerIdValue";
            this.lblCustomerIdValue.Size = new System.Drawing.Size(42, 13);
            this.lblCustomerIdValue.TabIndex = 16;
            this.lblCustomerIdValue.Text = "XXXXX";
            // 
            // lblCustomerMailValue
            // 
            this.lblCustomerMailValue.AutoSize = true;
            this.lblCustomerMailValue.Location = new System.Drawing.Point(95, 36);
            this.lblCustomerMailValue.Name = "lblCustomerMailValue";
            this.lblCustomerMailValue.Size = new System.Drawing.Size(50, 13);
            this.lblCustomerMailValue.TabIndex = 15;
            this.lblCustomerMailValue.Text = "Mail XXX";
            // 
            // lblCustomerNameValue
            // 
            this.lblCustomerNameValue.AutoEllipsis = true;
            this.lblCustomerNameValue.AutoSize = true;
            this.lblCustomerNameValue.Location = new System.Drawing.Point(95, 16);
            this.lblCustomerNameValue.Name = "lblCustomerNameValue";
            this.lblCustomerNameValue.Size = new System.Drawing.Size(62, 13);
            this.lblCustomerNameValue.TabIndex = 14;
            this.lblCustomerNameValue.Text = "Kunde XXX";
            // 
            // gbFeatures
            // 
            this.gbFeatures.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.gbFeatures.Controls.Add(this.dgvFeatures);
            this.gbFeatures.Location = new System.Drawing.Point(0, 146);
            this.gbFeatures.Name = "gbFeatures";
            this.gbFeatures.Size = new System.Drawing.Size(592, 161);
            this.gbFeatures.TabIndex = 9;
            this.gbFeatures.TabStop = false;
            this.gbFeatures.Text = "Features";
            // 
            // btnDeactivate
            // 
            this.btnDeactivate.Location = new System.Drawing.Point(503, 121);
            this.btnDeactivate.Name = "btnDeactivate";
            this.btnDeactivate.Size = new System.Drawing.Size(79, 20);
            this.btnDeactivate.TabIndex = 10;
            this.btnDeactivate.Text = "&Deaktivieren";
            this.btnDeactivate.UseVisualStyleBackColor = true;
            this.btnDeactivate.Click += new System.EventHandler(this.btnDeactivate_Click);
            // 
            // btnInformationen
            // 
            this.btnInformationen.BackgroundImage = global::License.UI_Framework.Properties.Resources.Information_6227_32x_exp;
            this.btnInformationen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnInformationen.FlatAppearance.BorderSize = 0;
            this.btnInformationen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInformationen.Location = new System.Drawing.Point(574, 1);
            this.btnInformationen.Name = "btnInformationen";
            this.btnInformationen.Size = new System.Drawing.Size(16, 16);
            this.btnInformationen.TabIndex = 13;
            this.btnInformationen.UseVisualStyleBackColor = true;
            this.btnInformationen.Click += new System.EventHandler(this.btnInformationen_Click);
            // 
            // FId
            // 
            this.FId.HeaderText = "Id";
            this.FId.Name = "FId";
            // 
            // FName
            // 
            this.FName.HeaderText = "Name";
            this.FName.Name = "FName";
            // 
            // FAmount
            // 
            this.FAmount.HeaderText = "Menge";
            this.FAmount.Name = "FAmount";
            // 
            // Informationen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 307);
            this.Controls.Add(this.btnInformationen);
            this.Controls.Add(this.btnDeactivate);
            this.Controls.Add(this.gbFeatures);
            this.Controls.Add(this.gbCustomer);
            this.Controls.Add(this.gbLicense);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Informationen";
            this.Text = "Lizenz Informationen";
            ((System.ComponentModel.ISupportInitialize)(this.dgvFeatures)).EndInit();
            this.gbLicense.ResumeLayout(false);
            this.gbLicense.PerformLayout();
            this.gbCustomer.ResumeLayout(false);
            this.gbCustomer.PerformLayout();
            this.gbFeatures.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
