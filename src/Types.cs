/*
 * Gives each native class only its byte size. The other files reach fields by adding fixed offsets
 * to pointers, and @new allocates these sizes, so each size must cover every offset used on that
 * class.
 */
using System.Runtime.InteropServices;

// The program's own native classes, with the layouts their functions read.
[StructLayout(LayoutKind.Sequential, Size = 29)] internal struct COptionsDlg { }
/// <summary>
/// +184 holds the options dialog handle in the last four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 188)] internal struct COptionsPage { }
/// <summary>
/// +736 is the device list control, and +900 is a CString.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 904)] internal struct COutputAndMOPage
{
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct DeviceUIInfo { }
}
/// <summary>
/// The check list boxes sit at +336 and +512.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 2024)] internal struct CPluginsPage { }
[StructLayout(LayoutKind.Sequential, Size = 580)] internal struct CRadioAndWishPage { }
[StructLayout(LayoutKind.Sequential, Size = 2696)] internal struct CUISettingsPage { }
[StructLayout(LayoutKind.Sequential, Size = 992)] internal struct CPluginInfoDlg { }
[StructLayout(LayoutKind.Sequential, Size = 176)] internal struct CCustomCheckListBox { }
/// <summary>
/// The list's window handle is at +32.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 184)] internal struct CMultiCheckListCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CBrowseFolderWithEditDlg { }
[StructLayout(LayoutKind.Sequential, Size = 16)] internal struct CPluginStateUpdater { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct INativeToManagedConverter { }
// +0 the output folder CString, +4 "download one result per plugin".
[StructLayout(LayoutKind.Sequential, Size = 5)] internal struct CConfigData { }
