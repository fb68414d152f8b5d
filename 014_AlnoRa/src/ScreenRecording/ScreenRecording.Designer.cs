using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlnoRa.ScreenRecording
{
    public partial class ScreenRecording : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private AxSCREEN2VIDEOLib.AxScreen2Video axScreen2Video1;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScreenRecording));
            this.axScreen2Video1 = new AxSCREEN2VIDEOLib.AxScreen2Video();
            ((System.ComponentModel.ISupportInitialize)(this.axScreen2Video1)).BeginInit();
            this.SuspendLayout();
            // 
            // axScreen2Video1
            // 
            this.axScreen2Video1.Enabled = true;
            this.axScreen2Video1.Location = new System.Drawing.Point(70, 98);
            this.axScreen2Video1.Name = "axScreen2Video1";
            this.axScreen2Video1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axScreen2Video1.OcxState")));
            this.axScreen2Video1.Size = new System.Drawing.Size(100, 50);
            this.axScreen2Video1.TabIndex = 0;
            // 
            // ScreenRecording
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axScreen2Video1);
            this.Name = "ScreenRecording";
            ((System.ComponentModel.ISupportInitialize)(this.axScreen2Video1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
