/*
 * Tests the output page of an options dialog opened with "/music" as its output folder: the folder
 * moves between its edit control and the page's CString, SelectDeviceItem finds the list row whose
 * item data indexes the device holding a given ID, and selecting a row enables two buttons. xUnit
 * builds a new instance per test, so the field opens a fresh dialog each time.
 */
using Xunit;

public unsafe class OutputAndMOPageTests
{
    private readonly int page = Pages.Open("output", null, "/music");

    // Fills the devices array with devices whose ID CString is at +12, and the list with rows of indexes.
    private void AddDevices(string[] ids, params int[] rowData)
    {
        // The devices array at +712 holds 8-byte shared_ptrs, the device object first in each.
        Module1.SetSize((DeviceArray*)(page + 712), ids.Length, -1);
        for (int index = 0; index < ids.Length; index++)
        {
            int device = (int)Module1.@new(16);
            Module1.InitString((ATL.CSimpleStringT*)(device + 12));
            Module1.SetString((ATL.CStringW*)(device + 12), ids[index]);
            *(int*)(*(int*)(page + 712 + 4) + index * 8) = device;
        }
        foreach (int data in rowData)
        {
            // A row's data is an index into the devices array.
            Pages.Control(page, 3262).Rows.Add(new ListRow { Data = data });
        }
    }

    /// <summary>
    /// Builds an initialized CString with id and returns whether SelectDeviceItem found its row.
    /// </summary>
    private static bool Select(int page, string id)
    {
        ATL.CStringW* text = (ATL.CStringW*)Module1.@new(4);
        Module1.InitString((ATL.CSimpleStringT*)text);
        Module1.SetString(text, id);
        return Module1.SelectDeviceItem((COutputAndMOPage*)page, text);
    }

    [Fact]
    public void OutputFolderGoesToTheEditAndBack()
    {
        Assert.Equal("/music", Pages.Control(page, 3205).Text);
        Module1.RunAction("output text 3205 /new folder");
        // OK saves the edit's text back into the page's CString at +900.
        Module1.RunAction("output ok");
        Assert.Equal("/new folder", new string(Module1.GetString((ATL.CSimpleStringT*)(page + 900))));
    }

    [Fact]
    public void SelectDeviceItemSelectsTheRowOfTheDevice()
    {
        // Row 0 points to "dev-b" and row 1 to "dev-a", so "dev-a" selects row 1.
        AddDevices(new[] { "dev-a", "dev-b" }, 1, 0);
        Assert.False(Select(page, "dev-c"));
        // wParam uint.MaxValue starts the search at -1 + 1 = 0, and no row has the selected bit 2.
        Assert.Equal(-1, Module1.SendMessageW((HWND__*)*(int*)(page + 736 + 32), 4108, uint.MaxValue, 2));
        Assert.True(Select(page, "dev-a"));
        Assert.Equal(2u, Pages.Control(page, 3262).Rows[1].State);
        // Row 0 now holds index 2, past the two devices, so the lookup throws.
        Pages.Control(page, 3262).Rows.Insert(0, new ListRow { Data = 2 });
        Assert.Throws<CInvalidArgException>(() => Select(page, "dev-a"));
    }

    [Fact]
    public void DeviceSelectionEnablesItsButtons()
    {
        Pages.Control(page, 3262).Rows.Add(new ListRow());
        Module1.RunAction("output select 3262 0");
        Assert.True(Pages.Control(page, 3257).Enabled && Pages.Control(page, 3293).Enabled);
        // Row -1 clears the selection and both buttons are disabled again.
        Module1.RunAction("output select 3262 -1");
        Assert.False(Pages.Control(page, 3257).Enabled || Pages.Control(page, 3293).Enabled);
    }
}
