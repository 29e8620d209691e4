/*
 * Tests the radio and wish page against shared singletons: TormeraInfo, ClipIdFilter and two
 * ManagedConfig instances. Missing features hide or disable controls, check box 3326 follows
 * DownloadOneResultPerPlugin, the kernel and wishlist dialogs are shown for the dialog handed to
 * Open, and the clear button empties only the current format's result set.
 */
using System;
using TormeraComponents;
using TormeraComponents.Wishes;
using Xunit;

public unsafe class RadioAndWishPageTests : IDisposable
{
    private readonly RecordingDialog dialog = new RecordingDialog();

    /// <summary>
    /// Puts the singletons back after each test, so the next one sees both features present, no
    /// clip results and the settings at their defaults.
    /// </summary>
    public void Dispose()
    {
        TormeraInfo.Instance.HasRadio = TormeraInfo.Instance.HasWishes = true;
        ClipIdFilter.Instance.clearResults(true);
        ClipIdFilter.Instance.clearResults(false);
        ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin = false;
        ManagedConfig.WishlistJobSettingsConfig.Instance.MediaFormatType = 0;
    }

    [Fact]
    public void MissingFeaturesHideRadioAndDisableWishControls()
    {
        int page = Pages.Open("radio");
        // With both features present these controls are all visible and enabled.
        Assert.True(Array.TrueForAll(new[] { 3296, 3297, 3298, 3299, 3044, 3303, 3293 }, id => Pages.Control(page, id).Visible && Pages.Control(page, id).Enabled));
        TormeraInfo.Instance.HasRadio = false;
        TormeraInfo.Instance.HasWishes = false;
        // A result is added so 3302 is disabled only for the missing wish feature, not for lack of
        // results.
        ClipIdFilter.Instance.addResult("clip", true);
        page = Pages.Open("radio");
        Assert.True(Array.TrueForAll(new[] { 3296, 3297, 3298, 3299 }, id => !Pages.Control(page, id).Visible));
        Assert.True(Array.TrueForAll(new[] { 3044, 3303, 3302, 3293 }, id => Pages.Control(page, id).Visible && !Pages.Control(page, id).Enabled));
    }

    [Fact]
    public void LoadConfigSetsTheCheckBoxBothWays()
    {
        // Each Open reads the setting into the check box, so both values are checked on a new
        // page.
        ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin = true;
        Assert.Equal(1, Pages.Control(Pages.Open("radio"), 3326).Check);
        ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin = false;
        Assert.Equal(0, Pages.Control(Pages.Open("radio"), 3326).Check);
    }

    [Fact]
    public void KernelDialogsAreShownForThePagesDialog()
    {
        Pages.Open("radio", dialog);
        // The clicks reach the recording dialog's kernel in order.
        Module1.RunAction("radio click 3297");
        Module1.RunAction("radio click 3034");
        Assert.Equal(new[] { "restrictions", "filter" }, dialog.Shown);
    }

    [Fact]
    public void WishlistSettingsChangesShowInTheCheckBox()
    {
        object shownFor = null;
        // The callback changes the setting, so the check box shows the page reloads it once the
        // wishlist dialog returns.
        TormeraGUICallbacks.Action_ShowWishlistSettingsDialogFromOptions = owner => { shownFor = owner; ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin = true; };
        int page = Pages.Open("radio", dialog);
        Module1.RunAction("radio click 3044");
        Assert.Same(dialog, shownFor);
        Assert.Equal(1, Pages.Control(page, 3326).Check);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(2, false)]
    public void ClearingResultsClearsTheCurrentFormatsSet(int formatType, bool firstFormat)
    {
        ManagedConfig.WishlistJobSettingsConfig.Instance.MediaFormatType = formatType;
        ClipIdFilter.Instance.addResult("a", true);
        // One result in each set, so the clear button starts enabled.
        ClipIdFilter.Instance.addResult("b", false);
        int page = Pages.Open("radio");
        Assert.True(Pages.Control(page, 3302).Enabled);
        Module1.RunAction("radio click 3302");
        Assert.False(ClipIdFilter.Instance.hasResults(firstFormat));
        Assert.True(ClipIdFilter.Instance.hasResults(!firstFormat));
        Assert.False(Pages.Control(page, 3302).Enabled);
    }
}
