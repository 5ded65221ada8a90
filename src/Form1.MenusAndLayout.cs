/*
 * Re-applies localized resources to the main form, its file and control windows and its menus, and
 * handles the remote-server context menu, the video layout choice and per-panel mute.
 * ApplyResource walks each control and menu item, then rebuilds the network selector while keeping
 * its selected index. The layout radio buttons set g_VideoCellCount before ReloadVideoCell
 * rebuilds the cells. The panel selector and mute checkbox read and write the mute state on the
 * MyVideoPlayer held in each panel's Tag. Remote menu actions act on the selected server entry,
 * whose Tag holds a NetCamera.
 */
using System;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace _350Client
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Each pass applies resources by the item's Name, then hands the control to
        /// ApplyControlRes, or each first-level dropdown menu item to ApplyMenuRes.
        /// </summary>
        void ApplyResource()
        {
            foreach (Control control in this.Controls)
            {
                this.g_resource.ApplyResources(control, control.Name);
                Form1.ApplyControlRes(this.g_resource, control);
            }
            // The file window is touched only when it exists and reports isWindow; otherwise its
            // controls and menu are skipped.
            if (this.m_formFile != null && this.m_formFile.isWindow)
            {
                foreach (Control control in this.m_formFile.Controls)
                {
                    this.g_resource.ApplyResources(control, control.Name);
                    Form1.ApplyControlRes(this.g_resource, control);
                }
                // Top-level items are cast to ToolStripMenuItem here, so this menu, like the main
                // and file menus below, must hold only menu items at its top level.
                foreach (ToolStripMenuItem menuItem in this.m_formFile.cMenuFile.Items)
                {
                    this.g_resource.ApplyResources(menuItem, menuItem.Name);
                    foreach (ToolStripItem subItem in menuItem.DropDownItems)
                    {
                        // Separators and other non-menu dropdown entries carry no resources and
                        // are skipped.
                        if (subItem is ToolStripMenuItem)
                        {
                            this.g_resource.ApplyResources(subItem, subItem.Name);
                            Form1.ApplyMenuRes(this.g_resource, subItem);
                        }
                    }
                }
            }
            if (this.m_formControl != null && this.m_formControl.isWindow)
            {
                foreach (Control control in this.m_formControl.Controls)
                {
                    this.g_resource.ApplyResources(control, control.Name);
                    Form1.ApplyControlRes(this.g_resource, control);
                }
            }
            foreach (ToolStripMenuItem menuItem in this.menuStrip1.Items)
            {
                this.g_resource.ApplyResources(menuItem, menuItem.Name);
                foreach (ToolStripItem subItem in menuItem.DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        this.g_resource.ApplyResources(subItem, subItem.Name);
                        Form1.ApplyMenuRes(this.g_resource, subItem);
                    }
                }
            }
            foreach (ToolStripMenuItem menuItem in this.cMenuFile.Items)
            {
                this.g_resource.ApplyResources(menuItem, menuItem.Name);
                foreach (ToolStripItem subItem in menuItem.DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        this.g_resource.ApplyResources(subItem, subItem.Name);
                        Form1.ApplyMenuRes(this.g_resource, subItem);
                    }
                }
            }
            // The remote menu also holds separators, which carry no resources.
            foreach (ToolStripMenuItem menuItem in this.cMenuRemote.Items.OfType<ToolStripMenuItem>())
            {
                this.g_resource.ApplyResources(menuItem, menuItem.Name);
                foreach (ToolStripItem subItem in menuItem.DropDownItems)
                {
                    if (subItem is ToolStripMenuItem)
                    {
                        this.g_resource.ApplyResources(subItem, subItem.Name);
                        Form1.ApplyMenuRes(this.g_resource, subItem);
                    }
                }
            }
            this.Text = _350Client.Properties.Resources.sTitle;
            this.ReloadVideoCell();
            // Clearing the items resets the selection, so the index is saved first and restored
            // after the two entries are re-added. The add order makes index 0 selItem1 and index 1
            // selItem0, which selNetway_SelectedIndexChanged relies on. Restoring a saved index of
            // 0 or 1 raises SelectedIndexChanged again.
            int selectedIndex = this.selNetway.SelectedIndex;
            this.selNetway.Items.Clear();
            this.selNetway.Items.Add(_350Client.Properties.Resources.selItem1);
            this.selNetway.Items.Add(_350Client.Properties.Resources.selItem0);
            this.selNetway.SelectedIndex = selectedIndex;
            this.txtStatus1.Text = "";
        }

        private void selVLCServer_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click shows the remote menu only while a server is selected; otherwise the
            // menu is hidden.
            if (e.Button == MouseButtons.Right)
            {
                if (this.selVLCServer.SelectedItems.Count > 0)
                {
                    // The point is relative to the form and is pushed down by the menu height
                    // minus 20. For example, a 100-pixel-high menu and a click at (30, 40) give
                    // (30, 120).
                    this.cMenuRemote.Show(this, new Point(e.Location.X, e.Location.Y + this.cMenuRemote.Size.Height - 20));
                    return;
                }
                this.cMenuRemote.Hide();
            }
        }

        private void cMenuItemRemoteFile_Click(object sender, EventArgs e)
        {
            // Acts only while the status is STATUS_OFF. It stores action 1 in g_ActionOpenDialog
            // before LinkWebcam runs. Each result of 0, 1 or 2 returns here with no further work.
            if (this.curStatus == Form1.StatusNumber.STATUS_OFF)
            {
                this.g_ActionOpenDialog = 1;
                int num = this.LinkWebcam();
                if (num == 2)
                {
                    return;
                }
                if (num == 1)
                {
                    return;
                }
                if (num == 0)
                {
                    return;
                }
            }
        }

        private void cMenuDel_Click(object sender, EventArgs e)
        {
            // Deletion needs exactly one selected entry. After the Yes confirmation, the
            // NetCamera's serial number from the entry's Tag goes to DeleteRegisterItem.
            if (this.selVLCServer.SelectedItems.Count != 1)
            {
                return;
            }
            if (MessageBox.Show(_350Client.Properties.Resources.msg13, _350Client.Properties.Resources.msgtitle0, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
            {
                NetCamera netCamera = (NetCamera)this.selVLCServer.SelectedItems[0].Tag;
                this.DeleteRegisterItem(netCamera.m_serialNo);
            }
        }

        private void cMenuItemRemoteControl_Click(object sender, EventArgs e)
        {
            // Same path as the remote file item, but it stores action 2 in g_ActionOpenDialog.
            if (this.curStatus == Form1.StatusNumber.STATUS_OFF)
            {
                this.g_ActionOpenDialog = 2;
                int num = this.LinkWebcam();
                if (num == 2)
                {
                    return;
                }
                if (num == 1)
                {
                    return;
                }
                if (num == 0)
                {
                    return;
                }
            }
        }

        private void cMenuItemRemoteOption_Click(object sender, EventArgs e)
        {
            if (this.selVLCServer.SelectedItems.Count != 1)
            {
                return;
            }
            // On OK the edited NetCamera replaces the entry's Tag, is saved through
            // AddClientRegister, and the list is reloaded. The dialog is disposed on either
            // result.
            FormServerInfo formServerInfo = new FormServerInfo(this, (NetCamera)this.selVLCServer.SelectedItems[0].Tag);
            if (formServerInfo.ShowDialog() == DialogResult.OK)
            {
                this.selVLCServer.SelectedItems[0].Tag = formServerInfo.m_NetCamera;
                this.AddClientRegister(formServerInfo.m_NetCamera);
                this.LoadServerList();
            }
            formServerInfo.Dispose();
        }

        private void rbLayout4_CheckedChanged(object sender, EventArgs e)
        {
            // g_VideoCellCount is set before ReloadVideoCell so the rebuild uses the new count.
            // Clearing the other button raises its CheckedChanged, which does nothing because that
            // button is no longer checked, so the two handlers do not loop.
            if (this.rbLayout4.Checked)
            {
                this.g_VideoCellCount = 4;
                this.rbLayout1.Checked = false;
                this.ReloadVideoCell();
            }
        }

        private void rbLayout1_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbLayout1.Checked)
            {
                this.g_VideoCellCount = 1;
                this.rbLayout4.Checked = false;
                this.ReloadVideoCell();
            }
        }

        private void selNetway_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 1 hides the encoding and buffer-length selectors and their labels. Any other
            // index, including -1, shows them.
            if (this.selNetway.SelectedIndex == 1)
            {
                this.label3.Visible = false;
                this.label1.Visible = false;
                this.selEncode.Visible = false;
                this.selBufferLen.Visible = false;
                return;
            }
            this.label3.Visible = true;
            this.label1.Visible = true;
            this.selEncode.Visible = true;
            this.selBufferLen.Visible = true;
        }

        private void cbMute_CheckedChanged(object sender, EventArgs e)
        {
            // With no panel selected there is no player to update. The selector index is also used
            // directly into vlc_panel_s, so the two must stay in the same order.
            if (this.selPanelDisplay.SelectedIndex < 0)
            {
                return;
            }

            // SetMute takes an int flag: 1 when the box is checked, 0 otherwise.
            int mute = 0;
            if (this.cbMute.Checked)
            {
                mute = 1;
            }
            MyVideoPlayer myVideoPlayer = (MyVideoPlayer)this.vlc_panel_s[this.selPanelDisplay.SelectedIndex].Tag;
            // bPlaying 1 with a VLC player applies the mute and stores it. bPlaying 2 with a
            // TutkClient only stores the flag. Any other state leaves bMute unchanged.
            if (myVideoPlayer.bPlaying == 1 && myVideoPlayer.m_VlcPlayer != null)
            {
                myVideoPlayer.m_VlcPlayer.SetMute(mute);
                myVideoPlayer.bMute = this.cbMute.Checked;
            }
            if (myVideoPlayer.bPlaying == 2 && myVideoPlayer.m_TutkClient != null)
            {
                myVideoPlayer.bMute = this.cbMute.Checked;
            }
        }

        private void selPanelDisplay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.selPanelDisplay.SelectedIndex < 0)
            {
                return;
            }
            MyVideoPlayer myVideoPlayer = (MyVideoPlayer)this.vlc_panel_s[this.selPanelDisplay.SelectedIndex].Tag;
            // Setting cbMute here raises cbMute_CheckedChanged when the value changes, which
            // writes the same value back to this player.
            if (myVideoPlayer.bPlaying == 1 && myVideoPlayer.m_VlcPlayer != null)
            {
                this.cbMute.Checked = myVideoPlayer.bMute;
            }
            // The play buttons stay disabled while the selected panel is playing (bPlaying above
            // 0).
            if (myVideoPlayer.bPlaying > 0)
            {
                this.EnablePlayButtons(false);
                return;
            }
            this.EnablePlayButtons(true);
        }

        protected override void Dispose(bool disposing)
        {
            // components can be null when the form has no designer components, hence the check
            // before disposing it.
            if (disposing && components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
