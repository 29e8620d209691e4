/*
 * Shared setup for the tests: RecordingDialog plays the options dialog and its kernel and records
 * the kernel dialogs asked for, and Pages opens the options dialog and finds a page's controls.
 * Parallel runs are off because the tests share Module1's static window list and the singletons.
 * StartTests checks what RunAction prints for a routed selection, its error lines, and that each
 * page shows its template's controls.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The options dialog handed in by its program, recording what the pages ask of it and its kernel.
internal sealed class RecordingDialog : ManagedInterfaces.ITormeraOptionsDialog, ManagedInterfaces.ITormeraKernel
{
    internal readonly List<string> Shown = new List<string>();
    /// <summary>
    /// The dialog is its own kernel, so kernel calls from a page land in Shown.
    /// </summary>
    public ManagedInterfaces.ITormeraKernel getTormeraKernel() => this;
    public void ShowRadioStationsRestrictionsDialog() => Shown.Add("restrictions");
    public void ShowFilterSettingsAdvancedDialog() => Shown.Add("filter");
}

internal static unsafe class Pages
{
    // Opens the options dialog as the start does and gives the named page.
    internal static int Open(string name, ManagedInterfaces.ITormeraOptionsDialog dialog = null, string outputFolder = "")
    {
        // Each call opens a new options dialog; the page comes from OpenPages by name.
        Module1.OpenOptionsDialog(dialog ?? new RecordingDialog(), outputFolder);
        return Module1.OpenPages[name];
    }

    /// <summary>
    /// Finds the control by id among the page window's children, or null.
    /// </summary>
    internal static Window Control(int page, int id) => Module1.WindowOf((void*)page).Children.Find(child => child.Id == id);
}

public unsafe class StartTests
{
    [Fact]
    public void SelectionIsRoutedAndBadLinesAreExplained()
    {
        int page = Pages.Open("plugins");
        Module1.RunAction("plugins add 3159 7 Alpha");
        Module1.RunAction("plugins add 3159 8 Beta");
        string printed = Module1.RunAction("plugins select 3159 1");
        Assert.Contains("row 1 [ ] data 8 Beta (selected)", printed);
        Assert.Contains("3162 button enabled", printed);
        // A line naming a control the page lacks gives an error that repeats the line.
        Assert.StartsWith("error: plugins select 9999 0:", Module1.RunAction("plugins select 9999 0"));
        // A disabled button's click is refused and leaves the checks as they were.
        Module1.EnableWindow(Module1.GetDlgItem((CWnd*)page, 3161), 0);
        Assert.StartsWith("error:", Module1.RunAction("plugins click 3161"));
        Assert.Equal(0, Pages.Control(page, 3159).Rows[0].Check);
    }

    [Fact]
    public void EveryPageShowsItsTemplatesControls()
    {
        Pages.Open("output");
        foreach (string name in new[] { "output", "plugins", "radio", "ui", "info" })
        {
            string[] template = Module1.FindResource("DIALOG", name);
            string printed = Module1.RunAction(name + " show");
            // Template words from index 2 come in pairs of id and kind, as CreateDialogWindow
            // reads them.
            for (int index = 2; index < template.Length; index += 2)
            {
                Assert.Contains("  " + template[index] + " " + template[index + 1] + " ", printed);
            }
        }
    }
}
