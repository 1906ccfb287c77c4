/*
 * Example host: does the host program's part for one account and no more. It builds the plug-in,
 * shows a menu window with the plug-in's name and Start, Stop and Reset count buttons, and shows the
 * plug-in's template window.
 */
using System;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;

namespace Host;

public static class Program
{
    [STAThread]
    public static void Main()
    {
        var menu = new Form { Text = "Menu", Width = 320, Height = 120 };
        var plugin = new AppPlugin(new Account { Code = "demo", Id = 1 }, menu);
        var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
        panel.Controls.Add(new Label { Text = plugin.Name(), AutoSize = true });
        foreach (var (text, action) in new (string, Action)[] { ("Start", () => plugin.Start()), ("Stop", plugin.Stop), ("Reset count", plugin.ResetCount) })
        {
            var button = new Button { Text = text };
            button.Click += (sender, e) => action();
            panel.Controls.Add(button);
        }
        menu.Controls.Add(panel);
        menu.Shown += (sender, e) => plugin.PluginForm().Show();
        Application.Run(menu);
    }
}
