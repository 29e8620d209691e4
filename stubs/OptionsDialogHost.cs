// Stand-in for the program that opens the options dialog: its managed options dialog, its kernel's dialogs
// and its wishlist settings dialog, each of which only says that it was shown.
using System;

internal sealed class OptionsDialogHost : ManagedInterfaces.ITormeraOptionsDialog, ManagedInterfaces.ITormeraKernel
{
    internal OptionsDialogHost()
    {
        TormeraComponents.TormeraGUICallbacks.Action_ShowWishlistSettingsDialogFromOptions = dialog => Console.WriteLine("shown: wishlist settings dialog");
    }

    public ManagedInterfaces.ITormeraKernel getTormeraKernel()
    {
        return this;
    }

    public void ShowRadioStationsRestrictionsDialog()
    {
        Console.WriteLine("shown: radio stations restrictions dialog");
    }

    public void ShowFilterSettingsAdvancedDialog()
    {
        Console.WriteLine("shown: advanced filter settings dialog");
    }
}
