namespace libPersonal
{
    partial class frmRequest
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblContainerHint = new System.Windows.Forms.Label();
            this.bGenerate = new System.Windows.Forms.Button();
            this.bExit = new System.Windows.Forms.Button();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.lpNameAttributes = new System.Windows.Forms.FlowLayoutPanel();
            this.pOutputFormat = new System.Windows.Forms.Panel();
            this.rbDER = new System.Windows.Forms.RadioButton();
            this.rbPEM = new System.Windows.Forms.RadioButton();
            this.ttDER = new System.Windows.Forms.ToolTip(this.components);
            this.ttPEM = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.pOutputFormat.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblContainerHint);
            this.panel1.Controls.Add(this.bGenerate);
            this.panel1.Controls.Add(this.bExit);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(23, 727);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(597, 58);
            this.panel1.TabIndex = 0;
            // 
            // lblContainerHint
            // 
            this.lblContainerHint.Location = new System.Drawing.Point(15, 12);
            this.lblContainerHint.Name = "lblContainerHint";
            this.lblContainerHint.Size = new System.Drawing.Size(321, 42);
            this.lblContainerHint.TabIndex = 2;
            this.lblContainerHint.Text = "Das Zertifikat muss nach der Generierung von Hand im CSP registiert werden";
            // 
            // bGenerate
            // 
            this.bGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bGenerate.Enabled = false;
            this.bGenerate.Location = new System.Drawing.Point(343, 15);
            this.bGenerate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.bGenerate.Name = "bGenerate";
            this.bGenerate.Size = new System.Drawing.Size(117, 29);
            this.bGenerate.TabIndex = 1;
            this.bGenerate.Text = "Generieren";
            this.ttDER.SetToolTip(this.bGenerate, "Test");
            this.bGenerate.UseVisualStyleBackColor = true;
            this.bGenerate.Click += new System.EventHandler(this.bGenerate_Click);
            // 
            // bExit
            // 
            this.bExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bExit.Location = new System.Drawing.Point(466, 15);
            this.bExit.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.bExit.Name = "bExit";
            this.bExit.Size = new System.Drawing.Size(117, 29);
            this.bExit.TabIndex = 0;
            this.bExit.Text = "Abbrechen";
            this.bExit.UseVisualStyleBackColor = true;
            this.bExit.Click += new System.EventHandler(this.bExit_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "csr";
            this.saveFileDialog1.FileName = "request";
            this.saveFileDialog1.Filter = "Request|*.csr";
            this.saveFileDialog1.Title = "Save Request";
            // 
            // lpNameAttributes
            // 
            this.lpNameAttributes.AutoScroll = true;
            this.lpNameAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lpNameAttributes.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.lpNameAttributes.Location = new System.Drawing.Point(23, 76);
            this.lpNameAttributes.Margin = new System.Windows.Forms.Padding(12);
            this.lpNameAttributes.Name = "lpNameAttributes";
            this.lpNameAttributes.Size = new System.Drawing.Size(597, 651);
            this.lpNameAttributes.TabIndex = 1;
            this.lpNameAttributes.WrapContents = false;
            // 
            // pOutputFormat
            // 
            this.pOutputFormat.Controls.Add(this.rbDER);
            this.pOutputFormat.Controls.Add(this.rbPEM);
            this.pOutputFormat.Dock = System.Windows.Forms.DockStyle.Top;
            this.pOutputFormat.Location = new System.Drawing.Point(23, 23);
            this.pOutputFormat.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.pOutputFormat.Name = "pOutputFormat";
            this.pOutputFormat.Size = new System.Drawing.Size(597, 53);
            this.pOutputFormat.TabIndex = 2;
            // 
            // rbDER
            // 
            this.rbDER.AutoSize = true;
            this.rbDER.Location = new System.Drawing.Point(364, 15);
            this.rbDER.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbDER.Name = "rbDER";
            this.rbDER.Size = new System.Drawing.Size(46, 19);
            this.rbDER.TabIndex = 1;
            this.rbDER.TabStop = true;
            this.rbDER.Text = "DER";
            this.rbDER.UseVisualStyleBackColor = true;
            // 
            // rbPEM
            // 
            this.rbPEM.AutoSize = true;
            this.rbPEM.Checked = true;
            this.rbPEM.Location = new System.Drawing.Point(470, 15);
            this.rbPEM.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbPEM.Name = "rbPEM";
            this.rbPEM.Size = new System.Drawing.Size(49, 19);
            this.rbPEM.TabIndex = 0;
            this.rbPEM.TabStop = true;
            this.rbPEM.Text = "PEM";
            this.rbPEM.UseVisualStyleBackColor = true;
            // 
            // ttDER
            // 
            this.ttDER.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // ttPEM
            // 
            this.ttPEM.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            // 
            // frmRequest
            // 
            this.AcceptButton = this.bGenerate;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.bExit;
            this.ClientSize = new System.Drawing.Size(620, 785);
            this.Controls.Add(this.lpNameAttributes);
            this.Controls.Add(this.pOutputFormat);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRequest";
            this.Padding = new System.Windows.Forms.Padding(23, 23, 0, 0);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CSR Generator";
            this.panel1.ResumeLayout(false);
            this.pOutputFormat.ResumeLayout(false);
            this.pOutputFormat.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button bGenerate;
        private System.Windows.Forms.Button bExit;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.FlowLayoutPanel lpNameAttributes;
        private System.Windows.Forms.Panel pOutputFormat;
        private System.Windows.Forms.RadioButton rbDER;
        private System.Windows.Forms.RadioButton rbPEM;
        private System.Windows.Forms.ToolTip ttDER;
        private System.Windows.Forms.ToolTip ttPEM;
        private System.Windows.Forms.Label lblContainerHint;
    }
}
