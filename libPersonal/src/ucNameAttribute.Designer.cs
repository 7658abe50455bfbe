namespace libPersonal
{
    partial class ucNameAttribute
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
            this.tbValue = new System.Windows.Forms.TextBox();
            this.lCaption = new System.Windows.Forms.Label();
            this.pbOK = new System.Windows.Forms.PictureBox();
            this.pbWarning = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbOK)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // tbValue
            // 
            this.tbValue.Location = new System.Drawing.Point( 183, 6 );
            this.tbValue.Name = "tbValue";
            this.tbValue.Size = new System.Drawing.Size( 267, 20 );
            this.tbValue.TabIndex = 0;
            // 
            // lCaption
            // 
            this.lCaption.AutoSize = true;
            this.lCaption.Location = new System.Drawing.Point( 6, 9 );
            this.lCaption.Name = "lCaption";
            this.lCaption.Size = new System.Drawing.Size( 35, 13 );
            this.lCaption.TabIndex = 1;
            this.lCaption.Text = "label1";
            // 
            // pbOK
            // 
            this.pbOK.Image = global::libPersonal.Properties.Resources.dialog_clean;
            this.pbOK.Location = new System.Drawing.Point( 456, 6 );
            this.pbOK.Name = "pbOK";
            this.pbOK.Size = new System.Drawing.Size( 20, 20 );
            this.pbOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOK.TabIndex = 4;
            this.pbOK.TabStop = false;
            // 
            // pbWarning
            // 
            this.pbWarning.Image = global::libPersonal.Properties.Resources.dialog_warning;
            this.pbWarning.Location = new System.Drawing.Point( 456, 6 );
            this.pbWarning.Name = "pbWarning";
            this.pbWarning.Size = new System.Drawing.Size( 20, 20 );
            this.pbWarning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWarning.TabIndex = 3;
            this.pbWarning.TabStop = false;
            // 
            // ucNameAttribute
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.pbOK );
            this.Controls.Add( this.pbWarning );
            this.Controls.Add( this.lCaption );
            this.Controls.Add( this.tbValue );
            this.Name = "ucNameAttribute";
            this.Padding = new System.Windows.Forms.Padding( 3 );
            this.Size = new System.Drawing.Size( 480, 30 );
            ((System.ComponentModel.ISupportInitialize)(this.pbOK)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbWarning)).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbValue;
        private System.Windows.Forms.Label lCaption;
        private System.Windows.Forms.PictureBox pbWarning;
        private System.Windows.Forms.PictureBox pbOK;
    }
}
