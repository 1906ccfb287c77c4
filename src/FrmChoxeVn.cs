/*
 * The account's work form: a search keyword box, a grid of the collected leads and a status label.
 * Start runs one collection in the background: it reads search pages and seller details from the
 * marketplace's JSON API at SITE_URL and counts inserted, updated and ignored sellers in Session.
 * Closing the form ends the run before its next request.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Obsalin;
using Obsalin.Shared;
using Obsalin.Shared.Extensions;

namespace ChoxeVn;

/// <summary>
/// Nothing is stored on the form but its controls and Session. Start hands the work to a
/// thread-pool task, so Run and Collect change Session away from the UI thread and reach the grid
/// and label only through InvokeIfRequired.
/// </summary>
public class FrmChoxeVn : Form
{
    /// <summary>
    /// A single HttpClient is shared by every instance of the form, and all search and seller
    /// requests go through it.
    /// </summary>
    private static readonly HttpClient Http = new HttpClient();
    private readonly Random random = new Random();
    private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true };
    private readonly Label lblStatus = new Label { Dock = DockStyle.Bottom };
    public readonly TextBox TxtKeyword = new TextBox { Dock = DockStyle.Top };
    public readonly Account Account;
    public readonly dynamic FrmMenu;
    /// <summary>
    /// The constructor builds it per account. Run reads the keyword, category, page, limit and
    /// intervals from it, and writes the targets, ids, results and counts back to it.
    /// </summary>
    public AppSession Session;

    public FrmChoxeVn(Account account, dynamic frmMenu)
    {
        Account = account;
        FrmMenu = frmMenu;
        Session = new AppSession(account.Code, account.Id.ToString(), new AppSettings());
        Controls.AddRange([grid, TxtKeyword, lblStatus]);
    }

    public void Start()
    {
        // The keyword is copied at the moment Start is called, so edits to TxtKeyword during a run
        // don't reach that run.
        Session.SearchKeyword = TxtKeyword.Text;
        // IsProcessing is set before the task starts and cleared only at the end of Run, so
        // callers can poll it to learn when the run is over.
        Session.IsProcessing = true;
        Task.Run(Run);
    }

    public void ResetCount()
    {
        Session.JmlInsert = 0;
        Session.JmlUpdate = 0;
        Session.JmlIgnored = 0;
        this.InvokeIfRequired(ShowState);
    }

    private async Task Run()
    {
        // Without SITE_URL the run targets a local address on port 8765.
        var site = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8765";
        var s = Session;
        try
        {
            // IsDisposed turns true once the form is closed, and it is checked only between steps,
            // so a request or wait already under way still finishes.
            while (!IsDisposed)
            {
                // Start never resets Page, so a later Start on the same form continues from the
                // page where the last run stopped.
                var search = await Http.GetStringAsync($"{site}/api/search?q={Uri.EscapeDataString(s.SearchKeyword)}"
                    + $"&category={Uri.EscapeDataString(s.Category)}&page={s.Page}");
                // If the response has no usable "data" array, this or the next line throws, and
                // the catch below ends the run with a log line.
                var targets = JObject.Parse(search)["data"].ToObject<LeadTarget[]>();
                // Targets keeps every listing read, including ones later skipped as duplicates.
                s.Targets.AddRange(targets);
                AddLog($"Page {s.Page}: {targets.Length} listings");
                await Wait(s.Cfg.IntervalListMin, s.Cfg.IntervalListMax);
                foreach (var target in targets)
                {
                    // The limit is checked before each seller request, so inserts stop once
                    // Results holds TargetLimit leads.
                    if (IsDisposed || s.Results.Count >= s.TargetLimit)
                        break;
                    // A listing id seen earlier in this session, on any page or in an earlier run,
                    // is skipped without a request.
                    if (s.ListIds.Contains(target.Id))
                        continue;
                    // The id is recorded before Collect, so a listing whose seller request fails
                    // is not retried.
                    s.ListIds.Add(target.Id);
                    await Collect(site, target);
                    await Wait(s.Cfg.IntervalDetailMin, s.Cfg.IntervalDetailMax);
                }
                // An empty page ends the run. A run that reaches its limit on page 3 leaves Page
                // at 3, because the increment below is skipped.
                if (targets.Length == 0 || s.Results.Count >= s.TargetLimit || IsDisposed)
                    break;
                s.Page++;
                await Wait(s.Cfg.IntervalNextPageMin, s.Cfg.IntervalNextPageMax);
            }
            AddLog("Run ended");
        }
        catch (Exception ex)
        {
            AddLog("Run stopped: " + ex.Message);
        }
        // This is reached after both a normal end and a caught failure.
        s.IsProcessing = false;
    }

    private async Task Collect(string site, LeadTarget target)
    {
        var s = Session;
        try
        {
            // GetStringAsync throws HttpRequestException on a failed connection or a non-success
            // status such as 404. That only ignores this seller. Other exceptions, such as
            // malformed JSON, reach Run and stop the run.
            var user = JsonConvert.DeserializeObject<OlxUser>(await Http.GetStringAsync($"{site}/api/users/{target.UserId}")).data;
            // Leads are matched by seller id, so a second listing by an already collected seller
            // updates that lead's title instead of adding a row.
            var lead = s.Results.FirstOrDefault(l => l.Id == user.Id);
            // The phone rule is checked first, so when IsSaveOnlyHasPhone is set, a seller without
            // a phone is ignored even if a lead for it already exists.
            if (string.IsNullOrEmpty(user.Phone) && s.Cfg.IsSaveOnlyHasPhone)
            {
                s.JmlIgnored++;
                AddLog($"Ignored {user.Name}: no phone");
            }
            else if (lead != null)
            {
                lead.Name = user.Name;
                lead.Phone = user.Phone;
                lead.Title = target.Title;
                s.JmlUpdate++;
                AddLog("Updated " + user.Name);
            }
            else
            {
                s.Results.Add(new Lead { Id = user.Id, Name = user.Name, Phone = user.Phone, Title = target.Title });
                s.JmlInsert++;
                AddLog("Inserted " + user.Name);
            }
        }
        catch (HttpRequestException ex)
        {
            s.JmlIgnored++;
            AddLog($"Seller {target.UserId} ignored: {ex.Message}");
        }
    }

    // Waits a random whole number of seconds from min to max.
    private Task Wait(int min, int max)
    {
        // The upper bound of Random.Next is exclusive, hence max + 1. With min 1 and max 3, the
        // delay is 1, 2 or 3 seconds.
        return Task.Delay(random.Next(min, max + 1) * 1000);
    }

    private void AddLog(string message)
    {
        // Results and the logs plus the new entry are passed as new collections, so this line
        // leaves the existing Logs collection unchanged.
        Session.SetData([.. Session.Results], [.. Session.Logs, new Log { Time = DateTime.Now, Message = message }]);
        Session.LastProcess = message;
        // Every log line also refreshes the grid and the status label.
        this.InvokeIfRequired(ShowState);
    }

    private void ShowState()
    {
        grid.DataSource = Session.Results;
        lblStatus.Text = $"Inserted {Session.JmlInsert}, updated {Session.JmlUpdate}, ignored {Session.JmlIgnored}: {Session.LastProcess}";
    }
}
