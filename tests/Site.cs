using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace AccountingPeriods.Tests;

/// <summary>
/// The built site (src/), copied with a fresh database and started by start.sh on a free port.
/// </summary>
public sealed class Site : IDisposable
{
    public const string Manage = "AccountingPeriodsManageFiscalYear.aspx";
    private readonly Process m_Process;
    private readonly string m_Db;
    public readonly string Url;

    public Site()
    {
        string repo = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));
        string src = Path.Combine(repo, "src"), root = Directory.CreateTempSubdirectory("accountingperiods").FullName;
        foreach (string file in Directory.GetFiles(src, "*", SearchOption.AllDirectories))
        {
            string relative = Path.GetRelativePath(src, file);
            if (relative.StartsWith("obj") || relative.EndsWith(".db"))
                continue;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, relative)));
            File.Copy(file, Path.Combine(root, relative));
        }
        m_Db = Path.Combine(root, "App_Data", "accountingperiods.db");
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        Url = $"http://127.0.0.1:{port}/";
        m_Process = Process.Start("bash", [Path.Combine(repo, "start.sh"), port.ToString(), root]);
        using var http = new HttpClient();
        for (int i = 0; i < 120; i++, Thread.Sleep(1000))
        {
            try { if (http.GetAsync(Url + Manage).Result.IsSuccessStatusCode) return; } catch (AggregateException) { }
        }
        throw new InvalidOperationException("The site did not start.");
    }

    public void Dispose() => m_Process.Kill(true);

    /// <summary>Runs SQL on the site's database with the sqlite3 CLI and returns what it prints.</summary>
    public string Sql(string sql)
    {
        using var sqlite = Process.Start(new ProcessStartInfo("sqlite3", [m_Db, sql]) { RedirectStandardOutput = true });
        string output = sqlite.StandardOutput.ReadToEnd().Trim();
        sqlite.WaitForExit();
        Assert.Equal(0, sqlite.ExitCode);
        return output;
    }

    /// <summary>Leaves only the fiscal years first to last, each starting on 1 July of the year before, with 12 periods.</summary>
    public void SetYears(int first, int last)
    {
        var sql = new StringBuilder("DROP TABLE IF EXISTS JOURNAL; DELETE FROM ACCOUNTINGPERIOD; DELETE FROM FISCALYEAR;");
        for (int year = first; year <= last; year++)
        {
            sql.Append($"INSERT INTO FISCALYEAR VALUES ({year}, {year}, '{year - 1}-07-01', 'Monthly');");
            for (int period = 1; period <= 12; period++)
                sql.Append($"INSERT INTO ACCOUNTINGPERIOD (FISCALYEARKEY, PERIOD, STARTDATE) VALUES ({year}, {period}, '{new DateTime(year - 1, 7, 1).AddMonths(period - 1):yyyy-MM-dd}');");
        }
        Sql(sql.ToString());
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site>;

/// <summary>
/// A browser session: gets pages, posts their forms with the controls' values, follows redirects
/// and the auto-submitted return to a parent page.
/// </summary>
public sealed class Browser(Site site)
{
    private readonly HttpClient m_Http = new(new HttpClientHandler { CookieContainer = new CookieContainer() });
    public string Url { get; private set; }
    public string Html { get; private set; }

    public Browser Open(string page) => Send(new HttpRequestMessage(HttpMethod.Get, site.Url + page));

    /// <summary>Posts the page's form with these fields set, as a click on a button or a grid event.</summary>
    public Browser Post(params (string Name, string Value)[] fields)
    {
        var form = Fields();
        foreach (var (name, value) in fields)
            form[name] = value;
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]* action=\"([^\"]*)\"").Groups[1].Value);
        return Send(new HttpRequestMessage(HttpMethod.Post, new Uri(new Uri(Url), action)) { Content = new FormUrlEncodedContent(form) });
    }

    private Browser Send(HttpRequestMessage request)
    {
        HttpResponseMessage response = m_Http.Send(request);
        Url = response.RequestMessage.RequestUri.ToString();
        Html = response.Content.ReadAsStringAsync().Result;
        Assert.True(response.IsSuccessStatusCode, Html);
        return Html.Contains("<form id=\"__RETURN\"") ? Post() : this;
    }

    /// <summary>What the form posts: hidden and text inputs, checked radios, chosen options.</summary>
    public Dictionary<string, string> Fields()
    {
        var form = new Dictionary<string, string>();
        foreach (Match input in Regex.Matches(Html, "<input [^>]*>"))
        {
            string type = Attribute(input.Value, "type"), name = Attribute(input.Value, "name");
            if (name != null && type != "submit" && (type != "radio" || input.Value.Contains("checked")))
                form[name] = Attribute(input.Value, "value") ?? "";
        }
        foreach (Match select in Regex.Matches(Html, "<select name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline))
        {
            Match option = Regex.Match(select.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            if (!option.Success)
                option = Regex.Match(select.Groups[2].Value, "<option value=\"([^\"]*)\"");
            form[select.Groups[1].Value] = WebUtility.HtmlDecode(option.Groups[1].Value);
        }
        return form;
    }

    private static string Attribute(string tag, string name)
    {
        Match match = Regex.Match(tag, $" {name}=\"([^\"]*)\"");
        return match.Success ? WebUtility.HtmlDecode(match.Groups[1].Value) : null;
    }

    /// <summary>The cells of each grid row.</summary>
    public List<string[]> Rows => Regex.Matches(Html, "<tr[^>]*><td><input type=\"radio\"[^>]*/></td>(.*?)</tr>")
        .Select(row => Regex.Matches(row.Groups[1].Value, "<td>([^<]*)</td>").Select(cell => WebUtility.HtmlDecode(cell.Groups[1].Value)).ToArray()).ToList();

    /// <summary>The fiscal years in the grid, in its order.</summary>
    public string[] Years(int column) => Rows.Select(row => row[column]).Distinct().ToArray();

    /// <summary>The messages shown, each as "validation: text", "msgbox: text" or "error: text".</summary>
    public List<string> Shown => Regex.Matches(Html, "<(?:span|div) class=\"(validation|msgbox|error)[^\"]*\">([^<]*)<")
        .Select(m => m.Groups[1].Value + ": " + WebUtility.HtmlDecode(m.Groups[2].Value)).ToList();

    public bool Disabled(string name) => Regex.IsMatch(Html, $"<input [^>]*name=\"{name}\"[^>]*disabled=\"disabled\"");
}
