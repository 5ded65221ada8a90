/*
 * A user control for one cell of a video grid: a black picture box for display above a black
 * toolbar panel holding a yellow label, with layout loaded from resources. Clicks report the
 * cell's index to the owning Form1.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace _350Client
{
    /// <summary>
    /// 播放单元格用户控件,表示视频分组界面的一格
    /// </summary>
    public class VideoTabCell : System.Windows.Forms.UserControl
    {
        public Form1 m_MainForm;
        public int m_cellIndex;

        public VideoTabCell(Form1 mf, int cellIndex)
        {
            m_MainForm = mf;
            m_cellIndex = cellIndex;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoTabCell));
            this.lbDis1 = new System.Windows.Forms.Label();
            this.panelToolbar = new System.Windows.Forms.Panel();
            this.panelDisplay = new System.Windows.Forms.PictureBox();
            this.panelToolbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // lbDis1
            // 
            resources.ApplyResources(this.lbDis1, "lbDis1");
            this.lbDis1.ForeColor = System.Drawing.Color.Yellow;
            this.lbDis1.Name = "lbDis1";
            // 
            // panelToolbar
            // 
            this.panelToolbar.BackColor = System.Drawing.Color.Black;
            this.panelToolbar.Controls.Add(this.lbDis1);
            resources.ApplyResources(this.panelToolbar, "panelToolbar");
            this.panelToolbar.Name = "panelToolbar";
            // 
            // panelDisplay
            // 
            this.panelDisplay.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.panelDisplay, "panelDisplay");
            this.panelDisplay.Name = "panelDisplay";
            this.panelDisplay.TabStop = false;
            this.panelDisplay.Click += new System.EventHandler(this.VideoTabCell_Click);
            // 
            // VideoTabCell
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelDisplay);
            this.Controls.Add(this.panelToolbar);
            this.Name = "VideoTabCell";
            this.Click += new System.EventHandler(this.VideoTabCell_Click);
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelDisplay)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;

        public System.Windows.Forms.Label lbDis1;

        public System.Windows.Forms.Panel panelToolbar;

        public System.Windows.Forms.PictureBox panelDisplay;

        /// <summary>
        /// Only the control itself and panelDisplay subscribe to this, so clicks on panelToolbar or
        /// lbDis1 do not reach Form1.CellClick.
        /// </summary>
        public void VideoTabCell_Click(object sender, EventArgs e)
        {
            m_MainForm.CellClick(m_cellIndex);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
