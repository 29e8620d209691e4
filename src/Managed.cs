using System;
using System.Collections.Generic;

namespace ManagedInterfaces
{
    // The managed options dialog and the program's kernel, both handed in by the program that opens it.
    internal interface ITormeraOptionsDialog
    {
        ITormeraKernel getTormeraKernel();
    }

    internal interface ITormeraKernel
    {
        void ShowRadioStationsRestrictionsDialog();
        void ShowFilterSettingsAdvancedDialog();
    }
}

namespace TormeraComponents
{
    internal sealed class TormeraInfo
    {
        internal static readonly TormeraInfo Instance = new TormeraInfo();
        // Both features are present unless the program says otherwise.
        internal bool HasRadio = true;
        internal bool HasWishes = true;
    }

    internal static class TormeraGUICallbacks
    {
        // Set by the GUI: shows the wishlist settings dialog over the given options dialog.
        internal static Action<ManagedInterfaces.ITormeraOptionsDialog> Action_ShowWishlistSettingsDialogFromOptions;
    }
}

namespace TormeraComponents.Wishes
{
    // The clip ids of found wish results: one set for the first media format, one for the others.
    internal sealed class ClipIdFilter
    {
        internal static readonly ClipIdFilter Instance = new ClipIdFilter();
        private readonly HashSet<string> firstFormatResults = new HashSet<string>();
        private readonly HashSet<string> otherFormatResults = new HashSet<string>();

        internal void addResult(string clipId, bool firstFormat)
        {
            (firstFormat ? firstFormatResults : otherFormatResults).Add(clipId);
        }

        internal bool hasResults(bool firstFormat)
        {
            return (firstFormat ? firstFormatResults : otherFormatResults).Count != 0;
        }

        internal void clearResults(bool firstFormat)
        {
            (firstFormat ? firstFormatResults : otherFormatResults).Clear();
        }
    }
}

namespace ManagedConfig
{
    internal sealed class PostProcessingConfig
    {
        internal static readonly PostProcessingConfig Instance = new PostProcessingConfig();
        internal bool DownloadOneResultPerPlugin;
    }

    internal sealed class WishlistJobSettingsConfig
    {
        internal static readonly WishlistJobSettingsConfig Instance = new WishlistJobSettingsConfig();
        internal int MediaFormatType;
    }
}
