/*
 * Stand-in for the host program's shared library, which cannot be had here.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Obsalin.Shared
{
    public interface IPlugin2
    {
        string Name();
        FrmTemplate PluginForm();
        Task Start();
        void Stop();
        void ResetCount();
    }

    public class Account
    {
        public string Code { get; set; }
        public int Id { get; set; }
    }

    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, dynamic frmMenu, Form plugin)
        {
            Text = account.Code + " " + account.Id;
            plugin.TopLevel = false;
            plugin.FormBorderStyle = FormBorderStyle.None;
            plugin.Dock = DockStyle.Fill;
            Controls.Add(plugin);
            plugin.Show();
        }
    }
}

namespace Obsalin.Shared.Extensions
{
    public static class ControlExtensions
    {
        // Runs the action on the control's thread; a disposed control is skipped.
        public static void InvokeIfRequired(this Control control, Action action)
        {
            if (control.IsDisposed)
                return;
            if (control.InvokeRequired)
                control.BeginInvoke(action);
            else
                action();
        }
    }
}
