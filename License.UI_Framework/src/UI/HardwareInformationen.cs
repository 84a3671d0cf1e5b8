/*
 * Fills four labels from the licence manager, its static registry base and the API client version.
 * It then widens the form so every auto-sized label fits, and copies the hardware id to the
 * clipboard when its label is clicked.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using License.Library;

namespace License.UI;

/// <summary>
/// Read-only dialog. Clicking the hardware ID copies it to the clipboard.
/// </summary>
public class HardwareInformationen : Form
{
    /// <summary>
    /// Not registered in the components container, so Dispose releases it separately.
    /// </summary>
    public ToolTip tooltip { get; set; } = new();
    public HardwareInformationen(Manager manager)
    {
        InitializeComponent();
        //Informationen setzen
        this.lblHardwareIdValue.Text = manager.HardwareId;
        // Taken from the static Manager.RegistryBase rather than from the passed instance.
        this.lblRegistryBaseValue.Text = Manager.RegistryBase.Name;
        this.lblSoftwareNameValue.Text = manager.Name;
        this.lblLicenseVersionValue.Text = APIClient.GetVersion().ToString();
        //Die breite neu berechnen
        foreach (Control c in this.Controls)
        {
            // The dialog only grows, never below its designer width, so long auto-sized values are
            // not clipped. checked throws OverflowException instead of wrapping to a negative
            // width.
            var loc = checked(c.Location.X + c.Size.Width);
            // Example: a value label at X 97 that grows to 150 pixels wide gives 247, above the
            // designer width of 212, so the client width becomes 247 while the height stays 78.
            if (loc > this.ClientSize.Width)
            {
                this.ClientSize = new Size(loc, this.ClientSize.Height);
            }
        }
        //Tooltip zum kopieren von HardwareId
        tooltip.SetToolTip(this.lblHardwareIdValue, "HardwareId kopieren");
    }
    private void CopyLabelToClipboard(Label lbl)
    {
        // A temporary TextBox is used so the label text can be copied through the standard Copy
        // command.
        using var tb = new TextBox { Text = lbl.Text };
        // Copy only places the selected text on the clipboard, so the whole text is selected
        // first.
        tb.SelectAll();
        tb.Copy();
    }
    private void lblHardwareIdValue_Click(object sender, System.EventArgs e)
    {
        this.CopyLabelToClipboard(this.lblHardwareIdValue);
    }
    #region Windows-Form-Designer
    private IContainer components;
    private Label lblHardwareId;
    private Label lblHardwareIdValue;
    private Label lblRegistryBase;
    private Label lblSoftwareName;
    private Label lblRegistryBaseValue;
    private Label lblSoftwareNameValue;
    private Label lblLicenseVersionValue;
    private Label lblLicenseVersion;
        
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        if (disposing)
        {
            tooltip.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
            this.lblHardwareId = new System.Windows.Forms.Label();
            this.lblHardwareIdValue = new System.Windows.Forms.Label();
            this.lblRegistryBase = new System.Windows.Forms.Label();
            this.lblSoftwareName = new System.Windows.Forms.Label();
            this.lblRegistryBaseValue = new System.Windows.Forms.Label();
            this.lblSoftwareNameValue = new System.Windows.Forms.Label();
            this.lblLicenseVersionValue = new System.Windows.Forms.Label();
            this.lblLicenseVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblHardwareId
            // 
            this.lblHardwareId.AutoSize = true;
            this.lblHardwareId.Location = new System.Drawing.Point(25, 8);
            this.lblHardwareId.Name = "lblHardwareId";
            this.lblHardwareId.Size = new System.Drawing.Size(70, 13);
            this.lblHardwareId.TabIndex = 0;
            this.lblHardwareId.Text = "Hardware-ID:";
            // 
            // lblHardwareIdValue
            // 
            this.lblHardwareIdValue.AutoSize = true;
            this.lblHardwareIdValue.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblHardwareIdValue.Location = new System.Drawing.Point(97, 8);
            this.lblHardwareIdValue.Name = "lblHardwareIdValue";
            this.lblHardwareIdValue.Size = new System.Drawing.Size(119, 13);
            this.lblHardwareIdValue.TabIndex = 1;
            this.lblHardwareIdValue.Text = "XXXXXXXXXXXXXXXX";
            this.lblHardwareIdValue.Click += new System.EventHandler(this.lblHardwareIdValue_Click);
            // 
            // lblRegistryBase
            // 
            this.lblRegistryBase.AutoSize = true;
            this.lblRegistryBase.Location = new System.Drawing.Point(19, 26);
            this.lblRegistryBase.Name = "lblRegistryBase";
            this.lblRegistryBase.Size = new System.Drawing.Size(76, 13);
            this.lblRegistryBase.TabIndex = 2;
            this.lblRegistryBase.Text = "Registry-Basis:";
            // 
            // lblSoftwareName
            // 
            this.lblSoftwareName.AutoSize = true;
            this.lblSoftwareName.Location = new System.Drawing.Point(12, 43);
            this.lblSoftwareName.Name = "lblSoftwareName";
            this.lblSoftwareName.Size = new System.Drawing.Size(83, 13);
            this.lblSoftwareName.TabIndex = 4;
            this.lblSoftwareName.Text = "Software-Name:";
            // 
            // lblRegistryBaseValue
            // 
            this.lblRegistryBaseValue.AutoSize = true;
            this.lblRegistryBaseValue.Location = new System.Drawing.Point(97, 26);
            this.lblRegistryBaseValue.Name = "lblRegistryBaseValue";
            this.lblRegistryBaseValue.Size = new System.Drawing.Size(119, 13);
            this.lblRegistryBaseValue.TabIndex = 5;
            this.lblRegistryBaseValue.Text = "XXXXXXXXXXXXXXXX";
            // 
            // lblSoftwareNameValue
            // 
            this.lblSoftwareNameValue.AutoSize = true;
            this.lblSoftwareNameValue.Location = new System.Drawing.Point(97, 43);
            this.lblSoftwareNameValue.Name = "lblSoftwareNameValue";
            this.lblSoftwareNameValue.Size = new System.Drawing.Size(119, 13);
            this.lblSoftwareNameValue.TabIndex = 7;
            this.lblSoftwareNameValue.Text = "XXXXXXXXXXXXXXXX";
            // 
            // lblLicenseVersionValue
            // 
            this.lblLicenseVersionValue.AutoSize = true;
            this.lblLicenseVersionValue.Location = new System.Drawing.Point(97, 60);
            this.lblLicenseVersionValue.Name = "lblLicenseVersionValue";
            this.lblLicenseVersionValue.Size = new System.Drawing.Size(119, 13);
            this.lblLicenseVersionValue.TabIndex = 9;
            this.lblLicenseVersionValue.Text = "XXXXXXXXXXXXXXXX";
            // 
            // lblLicenseVersion
            // 
            this.lblLicenseVersion.AutoSize = true;
            this.lblLicenseVersion.Location = new System.Drawing.Point(50, 60);
            this.lblLicenseVersion.Name = "lblLicenseVersion";
            this.lblLicenseVersion.Size = new System.Drawing.Size(45, 13);
            this.lblLicenseVersion.TabIndex = 8;
            this.lblLicenseVersion.Text = "Version:";
            // 
            // HardwareInformationen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(212, 78);
            this.Controls.Add(this.lblLicenseVersionValue);
            this.Controls.Add(this.lblLicenseVersion);
            this.Controls.Add(this.lblSoftwareNameValue);
            this.Controls.Add(this.lblRegistryBaseValue);
            this.Controls.Add(this.lblSoftwareName);
            this.Controls.Add(this.lblRegistryBase);
            this.Controls.Add(this.lblHardwareIdValue);
            this.Controls.Add(this.lblHardwareId);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HardwareInformationen";
            this.Text = "Informationen";
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    #endregion
}
