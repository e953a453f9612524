/*
 * Checks the Manage page: which buttons are enabled, what Load lists and how Select fills the year
 * box. Load lists periods from the year in ebFiscalYear on. Select opens a pop-up whose chosen
 * grid row goes back into the box, chosen either with button1 or with an event post on the grid.
 */
using Xunit;
using static AccountingPeriods.Tests.Site;

namespace AccountingPeriods.Tests;

/// <summary>The Manage page, Load and Select.</summary>
[Collection("site")]
public class ManageFiscalYearTests(Site site)
{
    [Fact]
    public void OpeningListsEveryPeriodAndEnablesLoadAndDeleteOnlyWhenThereAreAny()
    {
        site.SetYears(1, 0);
        var browser = new Browser(site).Open(Manage);
        Assert.Empty(browser.Rows);
        // With no years the grid is empty, and Load and Delete are disabled until years exist.
        Assert.True(browser.Disabled("btnLoad") && browser.Disabled("btnDelete"));

        site.SetYears(2024, 2025);
        browser.Open(Manage);
        Assert.Equal(24, browser.Rows.Count);
        // Dates are shown as month/day/year, and the second row, after its first cell, starts with
        // year 2024 and ends with period 02.
        Assert.Equal(["2024", "07/01/2023", "08/01/2023", "02"], browser.Rows[1][1..]);
        Assert.Equal(["2024", "2025"], browser.Years(1));
        Assert.False(browser.Disabled("btnLoad") || browser.Disabled("btnDelete"));
    }

    [Fact]
    public void LoadListsThePeriodsFromTheGivenYearOn()
    {
        site.SetYears(2022, 2026);
        var browser = new Browser(site).Open(Manage).Post(("ebFiscalYear", "2025"), ("btnLoad", "Load"));
        Assert.Equal(["2025", "2026"], browser.Years(1));
        Assert.Empty(browser.Shown);
    }

    [Theory]
    [InlineData("2030", "validation: There is no fiscal year 2030.")]
    [InlineData("2020", "validation: The fiscal year must be 2022 or later.")]
    [InlineData("abc", "validation: Enter a whole number.")]
    public void LoadOfAYearWithoutPeriodsSaysWhyAndKeepsTheGrid(string year, string shown)
    {
        site.SetYears(2022, 2026);
        // Unknown, too early and non-numeric years each give one message, and the grid keeps all
        // 60 rows.
        var browser = new Browser(site).Open(Manage).Post(("ebFiscalYear", year), ("btnLoad", "Load"));
        Assert.Equal([shown], browser.Shown);
        Assert.Equal(60, browser.Rows.Count);
    }

    [Fact]
    public void SelectPutsTheChosenYearIntoTheBox()
    {
        site.SetYears(2022, 2026);
        var browser = new Browser(site).Open(Manage).Post(("btnSelect", "Select"));
        Assert.EndsWith("AccountingPeriodsSelectFiscalYear.aspx", browser.Url);
        Assert.Equal(["2022", "2023", "2024", "2025", "2026"], browser.Years(1));

        // Row index 2 of the full list is 2024.
        browser.Post(("gdFiscalYear", "2"), ("button1", "Select"));
        Assert.EndsWith(Manage, browser.Url);
        Assert.Equal("2024", browser.Fields()["ebFiscalYear"]);

        // From the year in the box on; a double click chooses as well.
        browser.Post(("btnSelect", "Select"));
        Assert.Equal(["2024", "2025", "2026"], browser.Years(1));
        browser.Post(("gdFiscalYear", "1"), ("__EVENTTARGET", "gdFiscalYear"));
        Assert.Equal("2025", browser.Fields()["ebFiscalYear"]);
    }

    [Fact]
    public void SelectWithNoRowChosenAsksForOne()
    {
        site.SetYears(2022, 2026);
        // Posting button1 without choosing a row keeps the pop-up open and asks for a row.
        var browser = new Browser(site).Open(Manage).Post(("btnSelect", "Select")).Post(("button1", "Select"));
        Assert.EndsWith("AccountingPeriodsSelectFiscalYear.aspx", browser.Url);
        Assert.Equal(["msgbox: Choose a fiscal year."], browser.Shown);
    }
}
