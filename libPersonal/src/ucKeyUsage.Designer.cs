namespace libPersonal
{
    partial class ucKeyUsage
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.clbKeyUsage = new System.Windows.Forms.CheckedListBox();
            this.gpTitle = new System.Windows.Forms.GroupBox();
            this.gpTitle.SuspendLayout();
            this.SuspendLayout();
            // 
            // clbKeyUsage
            // 
            this.clbKeyUsage.BackColor = System.Drawing.SystemColors.Control;
            this.clbKeyUsage.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.clbKeyUsage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.clbKeyUsage.FormattingEnabled = true;
            this.clbKeyUsage.Location = new System.Drawing.Point( 3, 16 );
            this.clbKeyUsage.Name = "clbKeyUsage";
            this.clbKeyUsage.Size = new System.Drawing.Size( 474, 81 );
            this.clbKeyUsage.TabIndex = 0;
            this.clbKeyUsage.SelectedValueChanged += new System.EventHandler( this.clbKeyUsage_SelectedValueChanged );
            // 
            // gpTitle
            // 
            this.gpTitle.Controls.Add( this.clbKeyUsage );
            this.gpTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gpTitle.Location = new System.Drawing.Point( 0, 0 );
            this.gpTitle.Name = "gpTitle";
            this.gpTitle.Size = new System.Drawing.Size( 480, 100 );
            this.gpTitle.TabIndex = 1;
            this.gpTitle.TabStop = false;
            this.gpTitle.Text = "KeyUsage";
            // 
            // ucKeyUsage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.gpTitle );
            this.Name = "ucKeyUsage";
            this.Size = new System.Drawing.Size( 480, 100 );
            this.gpTitle.ResumeLayout( false );
            this.ResumeLayout( false );
        }

        private System.Windows.Forms.CheckedListBox clbKeyUsage;
        private System.Windows.Forms.GroupBox gpTitle;
    }
}
