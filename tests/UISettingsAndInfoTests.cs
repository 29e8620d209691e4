/*
 * Three xUnit tests open dialogs through Pages and Module1 and check them through raw memory
 * offsets. The first test exchanges a check-box value both ways, then swaps in a shortened dialog
 * resource and restores it afterwards.
 */
using System;
using Xunit;

public unsafe class UISettingsAndInfoTests
{
    [Fact]
    public void CheckBoxesExchangeWithTheirMembersAndMissingOnesAreSkipped()
    {
        int page = Pages.Open("ui");
        *(int*)(page + 2660) = 1;
        // With argument 0, the assertion below expects the value written at offset 2660 to appear
        // in control 3303.
        Module1.UpdateData((CWnd*)page, 0);
        Assert.Equal(1, Pages.Control(page, 3303).Check);
        Module1.RunAction("ui check 3300 1");
        Module1.RunAction("ui ok");
        Assert.Equal(1, *(int*)(page + 2656));
        int line = Array.IndexOf(Module1.ResourceScript, Module1.FindResource("DIALOG", "ui"));
        string[] full = Module1.ResourceScript[line];
        // The shortened resource lists fewer controls, so after reopening, the field at 1376+32
        // stays zero while the one at 1504+32 is set.
        Module1.ResourceScript[line] = "DIALOG ui 3025 static 3030 button 3032 static 3045 button 3404 static 3303 check".Split(' ');
        try
        {
            page = Pages.Open("ui");
            Assert.Equal(0, *(int*)(page + 1376 + 32));
            Assert.NotEqual(0, *(int*)(page + 1504 + 32));
        }
        finally
        {
            // Restoring in finally keeps the shortened resource from reaching other tests, even
            // when an assertion fails.
            Module1.ResourceScript[line] = full;
        }
    }

    [Fact]
    public void InfoDialogBindsItsControls()
    {
        int dialog = Pages.Open("info");
        foreach (int offset in new[] { 560, 704, 224, 368, 864 })
        {
            Assert.NotNull(Module1.WindowOf((void*)(dialog + offset)));
        }
    }

    [Fact]
    public void BaseClassesAreCPropertyPageAndCDialog()
    {
        CRuntimeClass* page = Module1.GetOptionsPageBaseClass();
        Assert.Equal("CPropertyPage", new string((sbyte*)*(int*)page));
        // Reads the pointer stored 16 bytes into the page's runtime class.
        Assert.True(Module1.GetPluginInfoDlgBaseClass() == *(CRuntimeClass**)((int)page + 16));
    }
}
