/*
 * Drives the add pop-up from the Manage page with a Browser and reads the stored years back
 * through site.Sql. Each test sets the starting years with SetYears, posts btnAdd, submits the
 * form, then compares the FISCALYEAR rows and the Manage grid's row count.
 */
using Xunit;
using static AccountingPeriods.Tests.Site;

namespace AccountingPeriods.Tests;

/// <summary>Adding the first, later and earlier fiscal years.</summary>
[Collection("site")]
public class AddFiscalYearTests(Site site)
{
    /// <summary>
    /// One line per fiscal year, ordered by year: its name, start date and number of periods, for
    /// example 2024 2023-07-01 12.
    /// </summary>
    private const string Years = "SELECT FISCALYEAR || ' ' || STARTDATE || ' ' || (SELECT COUNT(*) FROM ACCOUNTINGPERIOD P WHERE P.FISCALYEARKEY = F.FISCALYEARKEY) FROM FISCALYEAR F ORDER BY FISCALYEAR";

    /// <summary>
    /// With no years, Add opens the initial-year page. A July 2023 start is named 2024 under Last
    /// and 2023 under First, and a January 2023 start under Last is named 2023. Two monthly years
    /// give 24 grid rows.
    /// </summary>
    [Theory]
    [InlineData("7", "Last", "2024 2023-07-01 12\n2025 2024-07-01 12")]
    [InlineData("7", "First", "2023 2023-07-01 12\n2024 2024-07-01 12")]
    [InlineData("1", "Last", "2023 2023-01-01 12\n2024 2024-01-01 12")]
    public void AddCreatesTheFirstYearsNamedAfterTheChosenCalendarYear(string month, string naming, string years)
    {
        site.SetYears(1, 0);
        var browser = new Browser(site).Open(Manage).Post(("btnAdd", "Add"));
        Assert.EndsWith("AccountingPeriodsAddInitialFiscalYear.aspx", browser.Url);

        browser.Post(("ddbMonth", month), ("ddbYear", "2023"), ("rbaPeriodsYear", naming), ("ddbType", "Monthly"), ("ddbYearsToCreate", "2"), ("btnAdd", "Add"));
        Assert.EndsWith(Manage, browser.Url);
        Assert.Equal(years, site.Sql(Years));
        Assert.Equal(24, browser.Rows.Count);
    }

    [Fact]
    public void AddCreatesLaterYears()
    {
        site.SetYears(2024, 2025);
        var browser = new Browser(site).Open(Manage).Post(("btnAdd", "Add"));
        var shown = browser.Fields();
        // With years already present, the page shows the existing range 2024 to 2025 and the next
        // start date, one year after 2024-07-01.
        Assert.Equal(["2024", "2025", "07/01/2025"], [shown["ebFiscalYearStart"], shown["ebFiscalYearEnd"], shown["ebFiscalYearStartDate"]]);

        browser.Post(("ddbType", "Quarterly"), ("ddbYearsToCreate", "1"), ("ddbYearType", "Future"), ("btnAdd", "Add"));
        Assert.Equal("2024 2023-07-01 12\n2025 2024-07-01 12\n2026 2025-07-01 4", site.Sql(Years));
        // A quarterly year has four periods three months apart, so the grid grows from 24 to 28
        // rows.
        Assert.Equal("2025-07-01 2025-10-01 2026-01-01 2026-04-01", site.Sql("SELECT group_concat(STARTDATE, ' ') FROM (SELECT STARTDATE FROM ACCOUNTINGPERIOD WHERE FISCALYEARKEY = (SELECT FISCALYEARKEY FROM FISCALYEAR WHERE FISCALYEAR = 2026) ORDER BY PERIOD)"));
        Assert.Equal(28, browser.Rows.Count);
    }

    [Fact]
    public void AddCreatesEarlierYears()
    {
        site.SetYears(2024, 2025);
        new Browser(site).Open(Manage).Post(("btnAdd", "Add"))
            .Post(("ddbType", "Monthly"), ("ddbYearsToCreate", "2"), ("ddbYearType", "Past"), ("btnAdd", "Add"));
        // Past adds years before the first one, each starting a year before the next.
        Assert.Equal("2022 2021-07-01 12\n2023 2022-07-01 12\n2024 2023-07-01 12\n2025 2024-07-01 12", site.Sql(Years));
    }

    [Fact]
    public void AddWithAnUndefinedPeriodTypeSavesNothing()
    {
        site.SetYears(2024, 2025);
        var browser = new Browser(site).Open(Manage).Post(("btnAdd", "Add")).Post(("ddbType", "Undefined"), ("btnAdd", "Add"));
        Assert.Equal(["validation: Choose a period type."], browser.Shown);
        // Only the two years from SetYears remain, so nothing was saved.
        Assert.Equal("2", site.Sql("SELECT COUNT(*) FROM FISCALYEAR"));

        // The close box leaves the pop-up without adding.
        browser.Post(("__CLOSE", "X"));
        Assert.EndsWith(Manage, browser.Url);
        Assert.Equal(24, browser.Rows.Count);
    }
}
