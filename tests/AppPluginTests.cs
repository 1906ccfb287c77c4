/*
 * Drives the plug-in through AppPlugin as the host does, against the marketplace stand-in serving
 * stubs/site.json on a free loopback port.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Obsalin;
using Obsalin.Shared;
using Site;
using Xunit;

public class AppPluginTests
{
    private static int FreePort()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        var port = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        return port;
    }

    // Points SITE_URL at a stand-in serving site.json, or at a closed port, and builds the plug-in.
    private static AppPlugin Plugin(bool serve)
    {
        var site = $"http://127.0.0.1:{FreePort()}";
        if (serve)
            SiteServer.Start(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "site.json"), site + "/");
        // FrmChoxeVn.Run reads SITE_URL when each run begins, so it must be set before Start.
        System.Environment.SetEnvironmentVariable("SITE_URL", site);
        var plugin = new AppPlugin(new Account { Code = "acc", Id = 7 }, null);
        var cfg = plugin.FrmPlugin.Session.Cfg;
        // Zero intervals make every Wait a zero delay, so a run fits inside Finish's polling
        // window.
        cfg.IntervalListMin = cfg.IntervalListMax = cfg.IntervalDetailMin = cfg.IntervalDetailMax = 0;
        cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
        return plugin;
    }

    private static AppSession Finish(AppPlugin plugin)
    {
        // This polls up to 300 times at 50 ms, about 15 seconds, for the run to clear
        // IsProcessing.
        for (var i = 0; i < 300 && plugin.FrmPlugin.Session.IsProcessing; i++)
            Thread.Sleep(50);
        Assert.False(plugin.FrmPlugin.Session.IsProcessing);
        return plugin.FrmPlugin.Session;
    }

    [Fact]
    public void NameAndPluginFormComeFromTheAccountAndTheWorkForm()
    {
        var plugin = Plugin(false);
        // The expected name joins the account code and id with U+200B, a zero-width space.
        Assert.Equal("acc\u200B7", plugin.Name());
        Assert.Same(plugin.PluginForm(), plugin.FrmPlugin.Parent);
    }

    [Fact]
    public void StartCollectsTheKeywordsLeadsOverPagesUntilTheLimitAndResetCountZeroesTheCounts()
    {
        var plugin = Plugin(true);
        plugin.FrmPlugin.TxtKeyword.Text = "IPHONE";
        plugin.FrmPlugin.Session.Cfg.IsSaveOnlyHasPhone = true;
        plugin.FrmPlugin.Session.TargetLimit = 2;
        plugin.Start();
        var session = Finish(plugin);
        Assert.Equal(["u1:Minh Anh:0901234567:iPhone X", "u2:Quoc Bao:0912345678:iPhone 14"], session.Results.Select(l => $"{l.Id}:{l.Name}:{l.Phone}:{l.Title}"));
        // Page 3 with two results means the limit ended the run on the third page. The single
        // update is a second listing by a seller already collected.
        Assert.Equal([2, 1, 2, 3], new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored, session.Page });
        // The run stopped at the limit before it recorded a listing with id 7.
        Assert.DoesNotContain("7", session.ListIds);
        plugin.ResetCount();
        Assert.Equal([0, 0, 0], new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
    }

    [Fact]
    public void StopDuringARunEndsItBeforeTheNextRequest()
    {
        var plugin = Plugin(true);
        // A one-second wait after the first search page gives Stop time to land before any seller
        // request, hence no ids, no results and Page still 1.
        plugin.FrmPlugin.Session.Cfg.IntervalListMax = plugin.FrmPlugin.Session.Cfg.IntervalListMin = 1;
        plugin.Start();
        SpinWait.SpinUntil(() => plugin.FrmPlugin.Session.Targets.Count > 0, 5000);
        plugin.Stop();
        var session = Finish(plugin);
        Assert.Empty(session.Results);
        Assert.Empty(session.ListIds);
        Assert.Equal(1, session.Page);
    }

    [Fact]
    public void AnUnreachableSiteEndsTheRunWithALogLine()
    {
        // Nothing listens on the port, so the first search request throws and Run's catch writes
        // the last log line.
        var plugin = Plugin(false);
        plugin.Start();
        var session = Finish(plugin);
        Assert.StartsWith("Run stopped", session.Logs.Last().Message);
    }
}
