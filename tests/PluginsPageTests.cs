/*
 * Tests the plugins page's three check lists, 3159, 3160 and 3332, and their buttons, mostly by
 * scripted RunAction lines: a selection in one list clears the others and decides which buttons
 * are enabled, the toggle, select-all and select-none buttons set the checks, OK warns while
 * nothing is checked, and the check states and the selected row are read back by item data.
 */
using Xunit;

public unsafe class PluginsPageTests
{
    private readonly int page = Pages.Open("plugins");

    /// <summary>
    /// Row n gets data 10 + n, text "p" + n and the given check, so row 1 holds data 11.
    /// </summary>
    private void Fill(int id, params int[] checks)
    {
        for (int row = 0; row < checks.Length; row++)
        {
            Pages.Control(page, id).Rows.Add(new ListRow { Data = 10 + row, Text = "p" + row, Check = checks[row] });
        }
    }

    private bool Enabled(int id) => Pages.Control(page, id).Enabled;

    [Fact]
    public void SelectingInOneListClearsTheOthersAndSetsTheButtons()
    {
        Fill(3159, 0, 0);
        Fill(3160, 0, 0);
        Fill(3332, 0);
        Module1.RunAction("plugins select 3332 0");
        Module1.RunAction("plugins select 3160 1");
        // Each selection clears the other lists, so only row 0 of 3159 stays selected and only
        // 3162 is enabled.
        Module1.RunAction("plugins select 3159 0");
        Assert.True(Enabled(3162));
        Assert.False(Enabled(3164) || Enabled(3167));
        // The list object at +688 has no selection left.
        Assert.Equal(-1, Module1.GetSelectedItem((CMultiCheckListCtrl*)(page + 688)));
        Assert.Equal(0u, Pages.Control(page, 3160).Rows[1].State & 2);
        // Selecting in 3160 flips the buttons and clears the selection in 3159.
        Module1.RunAction("plugins select 3160 1");
        Assert.True(Enabled(3164) && Enabled(3167));
        Assert.False(Enabled(3162));
        Assert.Equal(0u, Pages.Control(page, 3159).Rows[0].State & 2);
        Module1.RunAction("plugins select 3160 -1");
        Assert.False(Enabled(3164) || Enabled(3167));
    }

    [Fact]
    public void ToggleButtonsInvertEachRowOfTheirList()
    {
        Fill(3159, 1, 0);
        Fill(3160, 0, 1);
        // 3161 inverts every check of 3159 and 3163 every check of 3160.
        Module1.RunAction("plugins click 3161");
        Assert.Equal(new[] { 0, 1 }, Pages.Control(page, 3159).Rows.ConvertAll(row => row.Check));
        Module1.RunAction("plugins click 3163");
        Assert.Equal(new[] { 1, 0 }, Pages.Control(page, 3160).Rows.ConvertAll(row => row.Check));
    }

    [Fact]
    public void SelectAllAndNoneSetBothLists()
    {
        Fill(3159, 1, 0);
        Fill(3160, 0);
        // 3165 checks and 3166 unchecks every row of both lists.
        Module1.RunAction("plugins click 3165");
        Assert.True(Pages.Control(page, 3159).Rows.TrueForAll(row => row.Check == 1) && Pages.Control(page, 3160).Rows[0].Check == 1);
        Module1.RunAction("plugins click 3166");
        Assert.True(Pages.Control(page, 3159).Rows.TrueForAll(row => row.Check == 0) && Pages.Control(page, 3160).Rows[0].Check == 0);
    }

    [Fact]
    public void WarnsOnlyWhenNoRowOfTheThreeListsIsChecked()
    {
        Assert.StartsWith("warning: No plugin is checked", Module1.RunAction("plugins ok"));
        Fill(3159, 0);
        Fill(3332, 0, 0);
        // Unchecked rows still warn; only a checked row in any of the lists lets OK through.
        Assert.StartsWith("warning:", Module1.RunAction("plugins ok"));
        Module1.RunAction("plugins check 3332 1 1");
        Assert.StartsWith("plugins page", Module1.RunAction("plugins ok"));
    }

    [Fact]
    public void StoreCheckStatesKeysTheChecksByItemData()
    {
        // Two rows carry data 5; the later, unchecked one is stored last, so 5 maps to false and 6
        // to true.
        Pages.Control(page, 3159).Rows.AddRange(new[] { new ListRow { Data = 5, Check = 1 }, new ListRow { Data = 6, Check = 1 }, new ListRow { Data = 5 } });
        UIntToBoolMap* map = (UIntToBoolMap*)Module1.@new(28);
        Module1.StoreCheckStates((CPluginsPage*)page, (CCheckListBox*)(page + 336), map);
        Assert.False(*Module1.GetMapValue(map, 5));
        Assert.True(*Module1.GetMapValue(map, 6));
    }

    [Fact]
    public void SelectedDllIdIsTheSelectedRowsData()
    {
        Fill(3332, 0, 0);
        uint id = 99;
        // With no selection the call returns false and leaves id at 99.
        Assert.False(Module1.GetSelectedDllId((CPluginsPage*)page, &id));
        Assert.Equal(99u, id);
        Module1.RunAction("plugins select 3332 1");
        Assert.True(Module1.GetSelectedDllId((CPluginsPage*)page, &id));
        Assert.Equal(11u, id);
    }
}
