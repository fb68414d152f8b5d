using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Alvavel.Libs.TalmeZoLib
{
    public partial class TalmeZoControl
    {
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TalmeZoControl));
            this.axControl21 = new AxQuavoTro.AxControl2();
            ((System.ComponentModel.ISupportInitialize)(this.axControl21)).BeginInit();
            this.SuspendLayout();
            // 
            // axControl21
            // 
            this.axControl21.Enabled = true;
            this.axControl21.Location = new System.Drawing.Point(0, 0);
            this.axControl21.Name = "axControl21";
            this.axControl21.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axControl21.OcxState")));
            this.axControl21.Size = new System.Drawing.Size(192, 192);
            this.axControl21.TabIndex = 0;
            // 
            // TalmeZoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.axControl21);
            this.Name = "TalmeZoControl";
            ((System.ComponentModel.ISupportInitialize)(this.axControl21)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components = null;
        private AxQuavoTro.AxControl2 axControl21;
    }
}
