/*
 * Shows a fixed-size dialog with one message label and an OK button. The button hides the form
 * rather than closing it, so the same instance can be shown again. The second constructor resizes
 * the label and the client area to a label height supplied by the caller.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Jalvonex.Utilities
{
	/// <summary>
	/// Summary description for SimpleMessageBox.
	/// </summary>
	public class SimpleMessageBox : System.Windows.Forms.Form
	{
        public bool bShow = true;
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button OkBtn;
		private System.Windows.Forms.Label MsgLabel;

        public SimpleMessageBox (string Message) 
		{
			InitializeComponent();

            // Only this constructor makes the box topmost. The second constructor leaves TopMost
            // as the designer left it.
            this.TopMost = true;
			this.MsgLabel.Text = Message;
            this.StartPosition = FormStartPosition.CenterScreen;
		}
        public SimpleMessageBox(string Message, int msglabelHeight)
        {
            InitializeComponent();
            int y = 7;
            this.MsgLabel.Location = new System.Drawing.Point(27, y);
            this.MsgLabel.Size = new System.Drawing.Size(285, msglabelHeight);
            // Client height is the label top (7) plus the label height plus 60 for the button row,
            // so a height of 35 gives 102. The OK button is anchored to the bottom, so it follows
            // the new height.
            this.ClientSize = new System.Drawing.Size(341, y+msglabelHeight+60);
            this.MsgLabel.Text = Message;
            this.StartPosition = FormStartPosition.CenterScreen;
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() 
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleMessageBox));
            this.OkBtn = new System.Windows.Forms.Button();
            this.MsgLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // OkBtn
            // 
            this.OkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OkBtn.Location = new System.Drawing.Point(138, 75);
            this.OkBtn.Name = "OkBtn";
            this.OkBtn.Size = new System.Drawing.Size(75, 23);
            this.OkBtn.TabIndex = 1;
            this.OkBtn.Text = "&OK";
            this.OkBtn.UseVisualStyleBackColor = true;
            this.OkBtn.Click += new System.EventHandler(this.OkBtn_Click);
            // 
            // MsgLabel
            // 
            this.MsgLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MsgLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.MsgLabel.Location = new System.Drawing.Point(27, 7);
            this.MsgLabel.Name = "MsgLabel";
            this.MsgLabel.Size = new System.Drawing.Size(285, 35);
            this.MsgLabel.TabIndex = 3;
            this.MsgLabel.Text = "label1";
            this.MsgLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SimpleMessageBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(341, 111);
            this.Controls.Add(this.MsgLabel);
            this.Controls.Add(this.OkBtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SimpleMessageBox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PELVOVAN Wireless Wizard";
            this.Load += new System.EventHandler(this.SimpleMessageBox_Load);
            this.ResumeLayout(false);

		}
		#endregion

		private void OkBtn_Click(object sender, System.EventArgs e)
		{
            // Hide does not dispose the form, so its controls and text survive for another Show.
            this.Hide();
        }

        private void SimpleMessageBox_Load(object sender, EventArgs e)
        {
            this.StartPosition = FormStartPosition.CenterScreen;
        }

    }
}
