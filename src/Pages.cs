/*
 * Builds the native options pages and the plugin info dialog in the low memory region and wires
 * them for MFC-style message dispatch. Each message map is built on its first request and cached
 * in a static. The page maps chain to the options page map, and that map chains to the dialog map.
 * The Create functions allocate zeroed blocks, link the managed options dialog into each options
 * page, and pass a PageClass of function pointers to CreateDialogWindow. The remaining helpers
 * read controls and configuration fields at fixed offsets in the page layouts, and send list
 * messages to a control's window handle.
 */
using System;

// The options page classes' virtual functions beside the window's: HasWarning, and LoadConfig where the
// page has one.
internal unsafe sealed class PageClass : WindowClass
{
    /// <summary>
    /// Both are stored as untyped pointers, and callers cast them back to the exact delegate*
    /// signature: (page, CStringW*) returning bool for HasWarning, and (page, CConfigData*) for
    /// LoadConfig. A null LoadConfig means the page takes no configuration.
    /// </summary>
    internal void* HasWarning;
    internal void* LoadConfig;
}

internal partial class Module1
{
    // The module's static gcroot holder: allocated at module start-up, freed at exit by FreeModuleHolder.
    internal static unsafe ModuleRoot* ModuleHolder;
    /// <summary>
    /// Each map pointer stays null until its Get...ThisMessageMap builds it, so every later call
    /// returns the same block.
    /// </summary>
    private static unsafe AFX_MSGMAP* OptionsPageMap;
    private static unsafe AFX_MSGMAP* OutputAndMOPageMap;
    private static unsafe AFX_MSGMAP* PluginInfoDlgMap;
    private static unsafe AFX_MSGMAP* PluginsPageMap;
    private static unsafe AFX_MSGMAP* RadioAndWishPageMap;
    private static unsafe AFX_MSGMAP* UISettingsPageMap;
    /// <summary>
    /// The lazily built function table, kept as an IntPtr and handed out as an int.
    /// </summary>
    private static IntPtr ConverterCountedTable;

    static unsafe Module1()
    {
        // The holder is allocated in the low region, so its pointer survives the module's 32-bit
        // casts.
        ModuleHolder = AllocHandle((ModuleRoot*)@new(4));
        RegisterAtExit();
    }

    internal static unsafe void FreeModuleHolder()
    {
        FreeHandle(ModuleHolder);
    }

    // The function table of the shared_ptr<INativeToManagedConverter> control block: dispose.
    internal static unsafe int GetConverterCountedTable()
    {
        int result;
        // The table is built on the first call only. @new zeroes the 8-byte block, so once the
        // dispose slot is written the second slot stays zero.
        if (ConverterCountedTable == IntPtr.Zero)
        {
            ConverterCountedTable = (IntPtr)@new(8);
            *(IntPtr*)ConverterCountedTable = (IntPtr)(void*)(delegate*<boost.detail.ConverterControlBlock*, void>)&DisposeConverter;
        }
        // The int cast keeps the whole address because @new hands out blocks inside the region
        // mapped at 0x10000000.
        result = (int)ConverterCountedTable;
        return result;
    }

    // A class's message map in the low region: its base map and, for each handler, four numbers (message,
    // notification code, control id, signature); an entry without a signature ends it.
    internal static unsafe AFX_MSGMAP* NewMessageMap(delegate*<AFX_MSGMAP*> baseMap, uint[] entries, void*[] handlers)
    {
        AFX_MSGMAP* result;
        AFX_MSGMAP_ENTRY* entry;
        int index;
        result = (AFX_MSGMAP*)@new((uint)sizeof(AFX_MSGMAP));
        result->pfnGetBaseMap = baseMap;
        // The map gets one entry more than there are handlers. @new zeroes that extra entry, so
        // its nSig is 0 and it ends the map. With two handlers, entries holds eight numbers and
        // three entries are allocated, the third all zero.
        result->lpEntries = (AFX_MSGMAP_ENTRY*)@new((uint)(sizeof(AFX_MSGMAP_ENTRY) * (handlers.Length + 1)));
        // entries must hold four numbers per handler; if it holds fewer, the loop throws
        // IndexOutOfRangeException at the first handler that falls short.
        for (index = 0; index < handlers.Length; index = index + 1)
        {
            entry = result->lpEntries + index;
            entry->nMessage = entries[index * 4];
            entry->nCode = entries[index * 4 + 1];
            entry->nID = entries[index * 4 + 2];
            entry->nSig = entries[index * 4 + 3];
            entry->pfn = handlers[index];
        }
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetOptionsPageThisMessageMap()
    {
        AFX_MSGMAP* result;
        // CPropertyPage adds no entries routed here, so COptionsPage's map leads on to CDialog's.
        if (OptionsPageMap == null)
        {
            OptionsPageMap = NewMessageMap(&GetDialogMessageMap, new uint[0], new void*[0]);
        }
        result = OptionsPageMap;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetOutputAndMOPageThisMessageMap()
    {
        AFX_MSGMAP* result;
        // WM_NOTIFY (78): LVN_ITEMCHANGED and LVN_ITEMACTIVATE of the device list.
        if (OutputAndMOPageMap == null)
        {
            // Both entries answer control 3262. The negative notification codes are stored as
            // their unsigned 32-bit patterns, so -101 becomes 0xFFFFFF9B in the uint nCode field.
            // The base map is given as a function, so the chain reaches the cached options page
            // map through it.
            OutputAndMOPageMap = NewMessageMap(&GetOptionsPageThisMessageMap, new uint[] { 78, unchecked((uint)-101), 3262, AfxSig_vNMHDRpl, 78, unchecked((uint)-114), 3262, AfxSig_vNMHDRpl },
                new void*[] { (delegate*<COutputAndMOPage*, tagNMHDR*, int*, void>)&OnDeviceListItemChanged, (delegate*<COutputAndMOPage*, tagNMHDR*, int*, void>)&OnDeviceListItemActivate });
        }
        result = OutputAndMOPageMap;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetPluginInfoDlgThisMessageMap()
    {
        AFX_MSGMAP* result;
        if (PluginInfoDlgMap == null)
        {
            // The plugin info dialog is not an options page, so its empty map leads straight to
            // the dialog map.
            PluginInfoDlgMap = NewMessageMap(&GetDialogMessageMap, new uint[0], new void*[0]);
        }
        result = PluginInfoDlgMap;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetPluginsPageThisMessageMap()
    {
        AFX_MSGMAP* result;
        // WM_COMMAND (273): LBN_SELCHANGE (1) of both lists, BN_CLICKED (0) of the buttons.
        if (PluginsPageMap == null)
        {
            // Handler i pairs with numbers 4i to 4i+3. So the two lists, 3159 and 3160, go to the
            // selection handlers; 3161 and 3163 go to the toggles; 3165 and 3166 go to select all
            // and select none.
            PluginsPageMap = NewMessageMap(&GetOptionsPageThisMessageMap, new uint[] { 273, 1, 3159, AfxSig_vv, 273, 1, 3160, AfxSig_vv, 273, 0, 3161, AfxSig_vv, 273, 0, 3163, AfxSig_vv, 273, 0, 3165, AfxSig_vv, 273, 0, 3166, AfxSig_vv },
                new void*[] { (delegate*<CPluginsPage*, void>)&OnFirstListSelChange, (delegate*<CPluginsPage*, void>)&OnSecondListSelChange, (delegate*<CPluginsPage*, void>)&ToggleFirstListChecks,
                    (delegate*<CPluginsPage*, void>)&ToggleSecondListChecks, (delegate*<CPluginsPage*, void>)&OnSelectAll, (delegate*<CPluginsPage*, void>)&OnSelectNone });
        }
        result = PluginsPageMap;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetRadioAndWishPageThisMessageMap()
    {
        AFX_MSGMAP* result;
        if (RadioAndWishPageMap == null)
        {
            // All four entries are button clicks. The last one, 3302, is the same button that
            // RefreshPageState enables or disables.
            RadioAndWishPageMap = NewMessageMap(&GetOptionsPageThisMessageMap, new uint[] { 273, 0, 3297, AfxSig_vv, 273, 0, 3044, AfxSig_vv, 273, 0, 3034, AfxSig_vv, 273, 0, 3302, AfxSig_vv },
                new void*[] { (delegate*<CRadioAndWishPage*, void>)&OnRadioStationsRestrictions, (delegate*<CRadioAndWishPage*, void>)&OnWishlistSettings,
                    (delegate*<CRadioAndWishPage*, void>)&OnFilterSettingsAdvanced, (delegate*<CRadioAndWishPage*, void>)&OnClearWishResults });
        }
        result = RadioAndWishPageMap;
        return result;
    }

    internal static unsafe AFX_MSGMAP* GetUISettingsPageThisMessageMap()
    {
        AFX_MSGMAP* result;
        if (UISettingsPageMap == null)
        {
            // The UI settings page routes nothing of its own and falls through to the options page
            // map.
            UISettingsPageMap = NewMessageMap(&GetOptionsPageThisMessageMap, new uint[0], new void*[0]);
        }
        result = UISettingsPageMap;
        return result;
    }

    internal static unsafe void UpdateDeviceButtons(COutputAndMOPage* page)
    {
        __POSITION* position;
        HWND__* listHwnd;
        int enable;
        // As GetFirstSelectedItemPosition: the first selected row plus one, zero when there is none.
        listHwnd = (HWND__*)*(int*)((int)page + 736 + 32);
        // 4108 is LVM_GETNEXTITEM, searching from -1 for LVNI_SELECTED (2). Example: if row 2 is
        // selected, the position is 3, GetNextSelectedItem returns 2, and buttons 3257 and 3293
        // are enabled. With no selection the position is null and both buttons are disabled.
        position = (__POSITION*)(SendMessageW(listHwnd, 4108, uint.MaxValue, 2) + 1);
        enable = 0;
        if (position != null && GetNextSelectedItem((CListCtrl*)((int)page + 736), &position) >= 0)
        {
            enable = 1;
        }
        EnableWindow(GetDlgItem((CWnd*)page, 3257), enable);
        EnableWindow(GetDlgItem((CWnd*)page, 3293), enable);
    }

    internal static unsafe void SetAllChecks(CPluginsPage* page, bool check)
    {
        int index;
        int count;
        // The two check list boxes sit at +336 and +512 in the page. 395 is LB_GETCOUNT, sent to
        // each box's window handle at +32. Passing true sets every row of both boxes to 1; passing
        // false sets them to 0.
        foreach (int listOffset in new[] { 336, 512 })
        {
            count = SendMessageW((HWND__*)*(int*)((int)page + listOffset + 32), 395, 0, 0);
            for (index = 0; index < count; index = index + 1)
            {
                SetCheck((CCheckListBox*)((int)page + listOffset), index, check ? 1 : 0);
            }
        }
    }

    internal static unsafe void RefreshPageState(CRadioAndWishPage* page)
    {
        int enable;
        enable = 0;
        // Format type 0 is the first set of the filter's results, every other type the other set.
        if (TormeraComponents.TormeraInfo.Instance.HasWishes && TormeraComponents.Wishes.ClipIdFilter.Instance.hasResults(ManagedConfig.WishlistJobSettingsConfig.Instance.MediaFormatType == 0))
        {
            enable = 1;
        }
        // After clearResults empties the selected set, the next call here disables the button
        // again.
        EnableWindow(GetDlgItem((CWnd*)page, 3302), enable);
    }

    internal static unsafe ATL.CStringW* GetOutputFolder(CConfigData* configData)
    {
        ATL.CStringW* result;
        // The output folder CString is CConfigData's first field, so the config pointer itself is
        // the string.
        result = (ATL.CStringW*)configData;
        return result;
    }

    internal static unsafe bool GetDownloadOneResultPerPlugin(CConfigData* configData)
    {
        bool result;
        // Any nonzero byte at +4 counts as true.
        result = *(byte*)((int)configData + 4) != 0;
        return result;
    }

    internal static unsafe ManagedInterfaces.ITormeraOptionsDialog GetOptionsDialogTarget(PageDialogRoot* holder)
    {
        ManagedInterfaces.ITormeraOptionsDialog result;
        // The page's holder is reinterpreted as the options dialog's root handle, and the
        // OptionsDialogRoot overload does the reading.
        result = GetOptionsDialogTarget((OptionsDialogRoot*)holder);
        return result;
    }

    internal static unsafe ManagedInterfaces.ITormeraOptionsDialog GetOptionsDialog(PageDialogRoot* holder)
    {
        ManagedInterfaces.ITormeraOptionsDialog result;
        result = GetOptionsDialog((OptionsDialogRoot*)holder);
        return result;
    }

    internal static unsafe CPluginStateUpdater* CopyUpdater(CPluginStateUpdater* destination, CPluginStateUpdater* source)
    {
        CPluginStateUpdater* result;
        *destination = *source;
        result = destination;
        return result;
    }

    internal static unsafe int GetItemCount(CMultiCheckListCtrl* list)
    {
        int result;
        // 4100 is LVM_GETITEMCOUNT, sent to the handle at +32 of the list control.
        result = SendMessageW((HWND__*)*(int*)((int)list + 32), 4100, 0, 0);
        return result;
    }

    internal static unsafe int GetCheck(CMultiCheckListCtrl* list, int row)
    {
        int result;
        // The check is the row's state image: 1 unchecked, 2 checked.
        result = (SendMessageW((HWND__*)*(int*)((int)list + 32), 4140, (uint)row, 61440) >> 12) - 1;
        return result;
    }

    internal static unsafe int GetSelectedItem(CMultiCheckListCtrl* list)
    {
        int result;
        // This is the same query UpdateDeviceButtons makes: it returns the first selected row, or
        // -1.
        result = SendMessageW((HWND__*)*(int*)((int)list + 32), 4108, uint.MaxValue, 2);
        return result;
    }

    internal static unsafe void SelectItem(CMultiCheckListCtrl* list, int row)
    {
        // State and mask 2 are LVIS_SELECTED. Row -1 addresses every row, so all selections are
        // cleared first. A negative row therefore leaves the list with nothing selected.
        SetItemState((CListCtrl*)list, -1, 0, 2);
        if (row >= 0)
        {
            SetItemState((CListCtrl*)list, row, 2, 2);
        }
    }

    // COptionsPage's part of a page: its block in the low region, linked at +184 to the managed options dialog.
    internal static unsafe COptionsPage* NewOptionsPage(uint size, ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        COptionsPage* result;
        result = (COptionsPage*)@new(size);
        // +184 is the last four bytes of COptionsPage's 188, so every size passed in must be at
        // least 188. @new leaves the rest of the block zeroed.
        SetOptionsDialog(AllocHandle((OptionsDialogRoot*)((int)result + 184)), dialog);
        return result;
    }

    internal static unsafe COutputAndMOPage* CreateOutputAndMOPage(ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        COutputAndMOPage* result;
        result = (COutputAndMOPage*)NewOptionsPage((uint)sizeof(COutputAndMOPage), dialog);
        // The CString at +900 gets its buffer before the window is created, so it holds an empty
        // string from the start rather than a null buffer.
        InitString((ATL.CSimpleStringT*)((int)result + 900));
        // This page has a LoadConfig, so OpenOptionsDialog passes it the configuration. Its
        // OnInitDialog is the plain dialog handler.
        CreateDialogWindow((CWnd*)result, "output", new PageClass { GetMessageMap = (delegate*<COutputAndMOPage*, AFX_MSGMAP*>)&GetOutputAndMOPageMessageMap,
            DoDataExchange = (delegate*<COutputAndMOPage*, CDataExchange*, void>)&OutputAndMOPageDoDataExchange, OnInitDialog = (delegate*<CDialog*, int>)&DialogOnInitDialog,
            HasWarning = (delegate*<COptionsPage*, ATL.CStringW*, bool>)&OptionsPageHasWarning, LoadConfig = (delegate*<COutputAndMOPage*, CConfigData*, void>)&OutputAndMOPageLoadConfig });
        return result;
    }

    internal static unsafe CPluginsPage* CreatePluginsPage(ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        CPluginsPage* result;
        result = (CPluginsPage*)NewOptionsPage((uint)sizeof(CPluginsPage), dialog);
        // There is no LoadConfig, so configuration loading skips this page. It uses its own
        // HasWarning instead of the shared options page one.
        CreateDialogWindow((CWnd*)result, "plugins", new PageClass { GetMessageMap = (delegate*<CPluginsPage*, AFX_MSGMAP*>)&GetPluginsPageMessageMap,
            DoDataExchange = (delegate*<CPluginsPage*, CDataExchange*, void>)&PluginsPageDoDataExchange, OnInitDialog = (delegate*<CDialog*, int>)&DialogOnInitDialog,
            HasWarning = (delegate*<CPluginsPage*, ATL.CStringW*, bool>)&PluginsPageHasWarning });
        return result;
    }

    internal static unsafe CRadioAndWishPage* CreateRadioAndWishPage(ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        CRadioAndWishPage* result;
        result = (CRadioAndWishPage*)NewOptionsPage((uint)sizeof(CRadioAndWishPage), dialog);
        // This is the only page that sets both its own OnInitDialog and a LoadConfig.
        CreateDialogWindow((CWnd*)result, "radio", new PageClass { GetMessageMap = (delegate*<CRadioAndWishPage*, AFX_MSGMAP*>)&GetRadioAndWishPageMessageMap,
            DoDataExchange = (delegate*<CRadioAndWishPage*, CDataExchange*, void>)&RadioAndWishPageDoDataExchange, OnInitDialog = (delegate*<CRadioAndWishPage*, int>)&RadioAndWishPageInitDialog,
            HasWarning = (delegate*<COptionsPage*, ATL.CStringW*, bool>)&OptionsPageHasWarning, LoadConfig = (delegate*<CRadioAndWishPage*, CConfigData*, void>)&RadioAndWishPageLoadConfig });
        return result;
    }

    internal static unsafe CUISettingsPage* CreateUISettingsPage(ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        CUISettingsPage* result;
        result = (CUISettingsPage*)NewOptionsPage((uint)sizeof(CUISettingsPage), dialog);
        // It has its own OnInitDialog but no LoadConfig.
        CreateDialogWindow((CWnd*)result, "ui", new PageClass { GetMessageMap = (delegate*<CUISettingsPage*, AFX_MSGMAP*>)&GetUISettingsPageMessageMap,
            DoDataExchange = (delegate*<CUISettingsPage*, CDataExchange*, void>)&UISettingsPageDoDataExchange, OnInitDialog = (delegate*<CUISettingsPage*, int>)&UISettingsPageInitDialog,
            HasWarning = (delegate*<COptionsPage*, ATL.CStringW*, bool>)&OptionsPageHasWarning });
        return result;
    }

    internal static unsafe CPluginInfoDlg* CreatePluginInfoDlg()
    {
        CPluginInfoDlg* result;
        // Not an options page. Because it bypasses NewOptionsPage, it has no options dialog
        // handle. Because it uses a plain WindowClass, RunAction's ok action finds no HasWarning
        // to call.
        result = (CPluginInfoDlg*)@new((uint)sizeof(CPluginInfoDlg));
        CreateDialogWindow((CWnd*)result, "info", new WindowClass { GetMessageMap = (delegate*<CPluginInfoDlg*, AFX_MSGMAP*>)&GetPluginInfoDlgMessageMap,
            DoDataExchange = (delegate*<CPluginInfoDlg*, CDataExchange*, void>)&PluginInfoDlgDoDataExchange, OnInitDialog = (delegate*<CDialog*, int>)&DialogOnInitDialog });
        return result;
    }
}
