/*
 * Checks the delete pop-up reached from the Manage page. Deleting a year also deletes every later
 * year, and the year can be typed in or picked on the select page. Bad or blocked requests leave
 * the tables unchanged. Each test starts from the five years 2022 to 2026, which hold 60 periods.
 */
using Xunit;
using static AccountingPeriods.Tests.Site;

namespace AccountingPeriods.Tests;

/// <summary>Deleting a fiscal year and every later one.</summary>
[Collection("site")]
public class DeleteFiscalYearTests(Site site)
{
    [Fact]
    public void DeleteRemovesTheYearAndEveryLaterOne()
    {
        site.SetYears(2022, 2026);
        var browser = new Browser(site).Open(Manage).Post(("btnDelete", "Delete"));
        Assert.EndsWith("AccountingPeriodsDeleteFiscalYear.aspx", browser.Url);

        // Deleting 2025 also removes 2026, leaving three years of 12 periods, 36 in all.
        browser.Post(("ebFiscalYear", "2025"), ("btnDelete", "Delete"));
        Assert.EndsWith(Manage, browser.Url);
        Assert.Equal(["2022", "2023", "2024"], browser.Years(1));
        Assert.Equal("36", site.Sql("SELECT COUNT(*) FROM ACCOUNTINGPERIOD"));
    }

    [Fact]
    public void DeleteTakesTheYearChosenThroughItsOwnSelect()
    {
        site.SetYears(2022, 2026);
        var browser = new Browser(site).Open(Manage).Post(("btnDelete", "Delete")).Post(("btnSelect", "Select"));
        Assert.EndsWith("AccountingPeriodsSelectFiscalYear.aspx", browser.Url);

        // The grid value is a zero-based row index, so 3 picks 2025 from 2022 to 2026, and that
        // year goes back into the delete page's box.
        browser.Post(("gdFiscalYear", "3"), ("button1", "Select"));
        Assert.EndsWith("AccountingPeriodsDeleteFiscalYear.aspx", browser.Url);
        Assert.Equal("2025", browser.Fields()["ebFiscalYear"]);

        browser.Post(("btnDelete", "Delete"));
        Assert.Equal(["2022", "2023", "2024"], browser.Years(1));
    }

    /// <summary>
    /// An empty box, an unknown year and a year before the first each give their own message, and
    /// all 60 periods remain.
    /// </summary>
    [Theory]
    [InlineData("", "validation: A value is required.")]
    [InlineData("2030", "validation: There is no fiscal year 2030.")]
    [InlineData("2020", "validation: The fiscal year must be 2022 or later.")]
    public void DeleteOfAYearWithoutPeriodsSaysWhyAndDeletesNothing(string year, string shown)
    {
        site.SetYears(2022, 2026);
        var browser = new Browser(site).Open(Manage).Post(("btnDelete", "Delete")).Post(("ebFiscalYear", year), ("btnDelete", "Delete"));
        Assert.Equal([shown], browser.Shown);
        Assert.Equal("60", site.Sql("SELECT COUNT(*) FROM ACCOUNTINGPERIOD"));
    }

    [Fact]
    public void DeleteOfPeriodsStillInUseDeletesNothing()
    {
        site.SetYears(2022, 2026);
        // A JOURNAL row that points at the period with the highest key blocks the delete. Then no
        // year or period is removed, which the query shows as 5 and 60.
        site.Sql("CREATE TABLE JOURNAL (ACCOUNTINGPERIODKEY INTEGER REFERENCES ACCOUNTINGPERIOD (ACCOUNTINGPERIODKEY));"
            + "INSERT INTO JOURNAL SELECT MAX(ACCOUNTINGPERIODKEY) FROM ACCOUNTINGPERIOD;");
        var browser = new Browser(site).Open(Manage).Post(("btnDelete", "Delete")).Post(("ebFiscalYear", "2025"), ("btnDelete", "Delete"));
        Assert.Equal(["msgbox: The accounting periods of these fiscal years are still in use and cannot be deleted."], browser.Shown);
        Assert.Equal("5 60", site.Sql("SELECT (SELECT COUNT(*) FROM FISCALYEAR) || ' ' || COUNT(*) FROM ACCOUNTINGPERIOD"));
    }
}
