using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TorvoTor.Controls;
using TorvoTor.Licensing.Core;
using PerfectIt.Licensing;
using Label = System.Windows.Forms.Label;

namespace PerfectIt
{
    partial class ActivationForm
    {
        private IContainer components = null;

        private Label m_licenseKeyLabel;

        private ExTextBox m_licenseKeyTextbox;

        private Label m_emailLabel;

        private ExTextBox m_emailTextbox;

        private Label m_nameLabel;

        private ExTextBox m_nameTextbox;

        private Label m_activationReminderLabel;

        private Button m_registerButton;

        private Button m_cancelButton;

        private Button m_buyButton;

        private Label m_activationReminderLabel2;

        private void InitializeComponent()
        {
            this.m_licenseKeyLabel = new System.Windows.Forms.Label();
            this.m_licenseKeyTextbox = new TorvoTor.Controls.ExTextBox();
            this.m_emailLabel = new System.Windows.Forms.Label();
            this.m_emailTextbox = new TorvoTor.Controls.ExTextBox();
            this.m_nameLabel = new System.Windows.Forms.Label();
            this.m_nameTextbox = new TorvoTor.Controls.ExTextBox();
            this.m_activationReminderLabel = new System.Windows.Forms.Label();
            this.m_registerButton = new System.Windows.Forms.Button();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_buyButton = new System.Windows.Forms.Button();
            this.m_activationReminderLabel2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_licenseKeyLabel
            // 
            this.m_licenseKeyLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.m_licenseKeyLabel.AutoSize = true;
            this.m_licenseKeyLabel.Location = new System.Drawing.Point(11, 167);
            this.m_licenseKeyLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_licenseKeyLabel.Name = "m_licenseKeyLabel";
            this.m_licenseKeyLabel.Size = new System.Drawing.Size(68, 15);
            this.m_licenseKeyLabel.TabIndex = 19;
            this.m_licenseKeyLabel.Text = "&License Key:";
            // 
            // m_licenseKeyTextbox
            // 
            this.m_licenseKeyTextbox.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.m_licenseKeyTextbox.BackColor = System.Drawing.SystemColors.Window;
            this.m_licenseKeyTextbox.BorderColor = System.Drawing.Color.DarkGray;
            this.m_licenseKeyTextbox.ErrorBorder = false;
            this.m_licenseKeyTextbox.Location = new System.Drawing.Point(110, 163);
            this.m_licenseKeyTextbox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_licenseKeyTextbox.MultiLine = false;
            this.m_licenseKeyTextbox.Name = "m_licenseKeyTextbox";
            this.m_licenseKeyTextbox.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m_licenseKeyTextbox.Size = new System.Drawing.Size(396, 26);
            this.m_licenseKeyTextbox.TabIndex = 18;
            // 
            // m_emailLabel
            // 
            this.m_emailLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.m_emailLabel.AutoSize = true;
            this.m_emailLabel.Location = new System.Drawing.Point(11, 132);
            this.m_emailLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_emailLabel.Name = "m_emailLabel";
            this.m_emailLabel.Size = new System.Drawing.Size(36, 15);
            this.m_emailLabel.TabIndex = 17;
            this.m_emailLabel.Text = "&Email:";
            // 
            // m_emailTextbox
            // 
            this.m_emailTextbox.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.m_emailTextbox.BackColor = System.Drawing.SystemColors.Window;
            this.m_emailTextbox.BorderColor = System.Drawing.Color.DarkGray;
            this.m_emailTextbox.ErrorBorder = false;
            this.m_emailTextbox.Location = new System.Drawing.Point(110, 128);
            this.m_emailTextbox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_emailTextbox.MultiLine = false;
            this.m_emailTextbox.Name = "m_emailTextbox";
            this.m_emailTextbox.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m_emailTextbox.Size = new System.Drawing.Size(396, 26);
            this.m_emailTextbox.TabIndex = 16;
            // 
            // m_nameLabel
            // 
            this.m_nameLabel.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.m_nameLabel.AutoSize = true;
            this.m_nameLabel.Location = new System.Drawing.Point(11, 97);
            this.m_nameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_nameLabel.Name = "m_nameLabel";
            this.m_nameLabel.Size = new System.Drawing.Size(39, 15);
            this.m_nameLabel.TabIndex = 14;
            this.m_nameLabel.Text = "Na&me:";
            // 
            // m_nameTextbox
            // 
            this.m_nameTextbox.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.m_nameTextbox.BackColor = System.Drawing.SystemColors.Window;
            this.m_nameTextbox.BorderColor = System.Drawing.Color.DarkGray;
            this.m_nameTextbox.ErrorBorder = false;
            this.m_nameTextbox.Location = new System.Drawing.Point(110, 93);
            this.m_nameTextbox.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_nameTextbox.MultiLine = false;
            this.m_nameTextbox.Name = "m_nameTextbox";
            this.m_nameTextbox.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.m_nameTextbox.Size = new System.Drawing.Size(396, 26);
            this.m_nameTextbox.TabIndex = 15;
            // 
            // m_activationReminderLabel
            // 
            this.m_activationReminderLabel.AutoSize = true;
            this.m_activationReminderLabel.Location = new System.Drawing.Point(11, 16);
            this.m_activationReminderLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_activationReminderLabel.Name = "m_activationReminderLabel";
            this.m_activationReminderLabel.Size = new System.Drawing.Size(289, 15);
            this.m_activationReminderLabel.TabIndex = 20;
            this.m_activationReminderLabel.Text = "Activate PerfectIt with the license information you received:";
            // 
            // m_registerButton
            // 
            this.m_registerButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.m_registerButton.Location = new System.Drawing.Point(108, 200);
            this.m_registerButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_registerButton.Name = "m_registerButton";
            this.m_registerButton.Size = new System.Drawing.Size(130, 30);
            this.m_registerButton.TabIndex = 21;
            this.m_registerButton.Text = "Unlock";
            this.m_registerButton.UseVisualStyleBackColor = true;
            this.m_registerButton.Click += new System.EventHandler(this.m_registerButton_Click);
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.m_cancelButton.Location = new System.Drawing.Point(376, 200);
            this.m_cancelButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(130, 30);
            this.m_cancelButton.TabIndex = 22;
            this.m_cancelButton.Text = "Quit";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_buyButton
            // 
            this.m_buyButton.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.m_buyButton.Location = new System.Drawing.Point(242, 200);
            this.m_buyButton.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_buyButton.Name = "m_buyButton";
            this.m_buyButton.Size = new System.Drawing.Size(130, 30);
            this.m_buyButton.TabIndex = 23;
            this.m_buyButton.Text = "Buy Online…";
            this.m_buyButton.UseVisualStyleBackColor = true;
            this.m_buyButton.Click += new System.EventHandler(this.m_buyButton_Click);
            // 
            // m_activationReminderLabel2
            // 
            this.m_activationReminderLabel2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom 
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
            this.m_activationReminderLabel2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_activationReminderLabel2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.m_activationReminderLabel2.Location = new System.Drawing.Point(11, 41);
            this.m_activationReminderLabel2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_activationReminderLabel2.Name = "m_activationReminderLabel2";
            this.m_activationReminderLabel2.Size = new System.Drawing.Size(495, 40);
            this.m_activationReminderLabel2.TabIndex = 24;
            this.m_activationReminderLabel2.Text = "If you have not purchased a license, click the \'Buy Online\' button";
            // 
            // ActivationForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(517, 241);
            this.ControlBox = false;
            this.Controls.Add(this.m_activationReminderLabel2);
            this.Controls.Add(this.m_buyButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_registerButton);
            this.Controls.Add(this.m_activationReminderLabel);
            this.Controls.Add(this.m_licenseKeyLabel);
            this.Controls.Add(this.m_licenseKeyTextbox);
            this.Controls.Add(this.m_emailLabel);
            this.Controls.Add(this.m_emailTextbox);
            this.Controls.Add(this.m_nameLabel);
            this.Controls.Add(this.m_nameTextbox);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "ActivationForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Activate PerfectIt";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
