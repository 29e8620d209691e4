/*
 * Glue code for a set of MFC options pages, written as static helpers that reach into native
 * objects by byte offsets. One group keeps a managed options-dialog object alive for native code:
 * the object sits in a GCHandle whose integer value is stored in the first 4 bytes of a holder. A
 * second group serializes element arrays through a CArchive, writing or reading the element count
 * first and then the elements in bounded chunks. The remaining helpers run page behaviour: binding
 * controls to fields with DDX, keeping list selections and button states consistent, collecting
 * check states, and pushing config values into page fields before calling UpdateData.
 */
using System;
using static Module1;

internal partial class Module1
{
    /// <summary>
    /// Returns true when the byte at offset 28 of the dialog is nonzero. Only that one byte is
    /// read, so other bytes at that location have no effect.
    /// </summary>
    internal static unsafe bool IsOptionsDlgFlagSet(COptionsDlg* dialog)
    {
        bool result;
        result = *(byte*)((int)dialog + 28) != 0;
        return result;
    }

    /// <summary>
    /// Turns the int stored in the first 4 bytes of the holder back into a GCHandle and casts its
    /// target to the dialog interface. AllocHandle must have filled the holder first, and
    /// FreeHandle must not have run yet. If SetOptionsDialog was never called, the target is still
    /// the null set by AllocHandle, so this returns null.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ITormeraOptionsDialog GetOptionsDialog(OptionsDialogRoot* holder)
    {
        ManagedInterfaces.ITormeraOptionsDialog result;
        IntPtr handlePtr;
        handlePtr = new IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle;
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        result = (ManagedInterfaces.ITormeraOptionsDialog)handle.Target;
        return result;
    }

    /// <summary>
    /// Replaces the target of the existing handle and returns the same holder so calls can be
    /// chained. No new handle is allocated, so the value stored in the holder stays the same. The
    /// previous target is simply dropped from the handle.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe OptionsDialogRoot* SetOptionsDialog(OptionsDialogRoot* holder, ManagedInterfaces.ITormeraOptionsDialog dialog)
    {
        OptionsDialogRoot* result;
        IntPtr handlePtr;
        handlePtr = new IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle;
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Target = dialog;
        result = holder;
        return result;
    }

    /// <summary>
    /// Frees the GCHandle stored in the holder, then writes 0 into the holder. After this, the
    /// holder must be set up by AllocHandle again before any Get or Set call uses it.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecurityCritical]
    internal static unsafe void FreeHandle(OptionsDialogRoot* holder)
    {
        IntPtr handlePtr;
        handlePtr = new IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle;
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Free();
        *(int*)holder = 0;
    }

    /// <summary>
    /// Allocates a normal (non-pinning) GCHandle with a null target and stores its value as an int
    /// in the first 4 bytes of the holder. The int cast assumes 32-bit pointers, which matches the
    /// 4-byte pointer arithmetic used throughout these helpers. Call SetOptionsDialog next to give
    /// the handle a target.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe OptionsDialogRoot* AllocHandle(OptionsDialogRoot* holder)
    {
        IntPtr handlePtr;
        handlePtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)holder = (int)handlePtr.ToPointer();
        return holder;
    }

    /// <summary>
    /// Serializes a page-pointer array. The array keeps its element buffer pointer at offset 4 and
    /// its element count at offset 8.
    /// </summary>
    internal static unsafe void SerializeArray(PageArray* array, CArchive* archive)
    {
        int isStoring;
        // Bit 0 of the archive's mode word at offset 24 is clear when the archive is storing and
        // set when it is loading.
        if ((*(int*)((int)archive + 24) & 1) == 0)
        {
            isStoring = 1;
        }
        else
        {
            isStoring = 0;
        }
        if (isStoring != 0)
        {
            ArchiveWriteCount(archive, (uint)*(int*)((int)array + 8));
        }
        else
        {
            uint count;
            count = ArchiveReadCount(archive);
            // On load, the array is resized to the count read from the archive before the call
            // below reads offsets 4 and 8. This order matters because the resize may replace the
            // buffer pointer and changes the count.
            SetSize(array, (int)count, -1);
        }
        SerializeElements(archive, (COptionsPage**)*(int*)((int)array + 4), *(int*)((int)array + 8));
    }

    /// <summary>
    /// Reads or writes nCount 4-byte pointer values as raw bytes. Only the pointer values
    /// themselves pass through the archive; the objects they point to are not serialized.
    /// </summary>
    internal static unsafe void SerializeElements(CArchive* ar, COptionsPage** pElements, int nCount)
    {
        uint remainingToRead;
        uint remainingToWrite;
        uint readCount;
        COptionsPage** readPtr;
        uint writeCount;
        COptionsPage** writePtr;
        uint bytesToRead;
        int argsValid;
        // A zero count with a null buffer is allowed and does nothing. Any nonzero count with a
        // null buffer throws before the archive is touched.
        if (nCount != 0 && pElements == null)
        {
            argsValid = 0;
        }
        else
        {
            argsValid = 1;
        }
        uint bytesRead;
        if (argsValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int isStoring;
        if ((*(int*)((int)ar + 24) & 1) == 0)
        {
            isStoring = 1;
        }
        else
        {
            isStoring = 0;
        }
        if (isStoring != 0)
        {
            remainingToWrite = (uint)nCount;
            writePtr = pElements;
            while (remainingToWrite > 0)
            {
                // Each chunk holds at most 536870911 elements, which is 2147483644 bytes, so the
                // byte count passed to the archive fits in a signed 32-bit value. For example,
                // nCount = 3 is sent as a single chunk of 12 bytes.
                if (remainingToWrite < 536870911)
                {
                    writeCount = remainingToWrite;
                }
                else
                {
                    writeCount = 536870911;
                }
                ArchiveWrite(ar, writePtr, writeCount * 4u);
                remainingToWrite = remainingToWrite - writeCount;
                writePtr = (COptionsPage**)((int)writePtr + (int)(writeCount * 4u));
            }
        }
        else
        {
            remainingToRead = (uint)nCount;
            readPtr = pElements;
            while (remainingToRead > 0)
            {
                if (remainingToRead < 536870911)
                {
                    readCount = remainingToRead;
                }
                else
                {
                    readCount = 536870911;
                }
                bytesToRead = readCount * 4u;
                // If the archive returns fewer bytes than requested, the data ended early, and an
                // archive exception is thrown instead of continuing with a partly filled buffer.
                bytesRead = ArchiveRead(ar, readPtr, bytesToRead);
                if (bytesRead != bytesToRead)
                {
                    AfxThrowArchiveException(3, 0);
                }
                remainingToRead = remainingToRead - readCount;
                readPtr = (COptionsPage**)((int)readPtr + (int)(readCount * 4u));
            }
        }
    }

    /// <summary>
    /// Returns the property-page runtime class as the base class of the options page.
    /// </summary>
    internal static unsafe CRuntimeClass* GetOptionsPageBaseClass()
    {
        CRuntimeClass* runtimeClass;
        runtimeClass = GetPropertyPageClass();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* GetOptionsPageMessageMap(COptionsPage* page)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetOptionsPageThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// The base options page never reports a warning and leaves warningMessage untouched.
    /// PluginsPageHasWarning is the page-specific check that can report one.
    /// </summary>
    internal static unsafe bool OptionsPageHasWarning(COptionsPage* page, ATL.CStringW* warningMessage)
    {
        bool result;
        result = false;
        return result;
    }

    /// <summary>
    /// Performs the same steps as GetOptionsDialog: it reads the handle from the holder and casts
    /// its target to the dialog interface. It returns null if the target was never set.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe ManagedInterfaces.ITormeraOptionsDialog GetOptionsDialogTarget(OptionsDialogRoot* holder)
    {
        ManagedInterfaces.ITormeraOptionsDialog result;
        IntPtr handlePtr;
        handlePtr = new IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle;
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        result = (ManagedInterfaces.ITormeraOptionsDialog)handle.Target;
        return result;
    }

    /// <summary>
    /// Sets up a device UI info block: bytes 0 to 2 are set to 0, a string is constructed at offset
    /// 4, byte 8 is set to 1, and bytes 9 to 11 are set to 0. The string at offset 4 must later be
    /// released by DestroyDeviceUIInfo.
    /// </summary>
    internal static unsafe void InitDeviceUIInfo(COutputAndMOPage.DeviceUIInfo* info)
    {
        *(sbyte*)info = 0;
        *(sbyte*)((int)info + 1) = 0;
        *(sbyte*)((int)info + 2) = 0;
        InitString((ATL.CSimpleStringT*)((int)info + 4));
        *(sbyte*)((int)info + 8) = 1;
        *(sbyte*)((int)info + 9) = 0;
        *(sbyte*)((int)info + 10) = 0;
        *(sbyte*)((int)info + 11) = 0;
    }

    internal static unsafe void OutputAndMOPageLoadConfig(COutputAndMOPage* page, CConfigData* configData)
    {
        // The output folder is copied into the string at offset 900, which DoDataExchange binds to
        // control 3205. UpdateData(FALSE) then pushes that field into the control, so the
        // assignment has to happen first.
        AssignString((ATL.CStringW*)((int)page + 900), GetOutputFolder(configData));
        UpdateData((CWnd*)page, 0);
    }

    /// <summary>
    /// The second word of the shared pointer, at offset 4, is the reference-count block. An empty
    /// pointer (count 0) is skipped, and otherwise exactly one reference is released.
    /// </summary>
    internal static unsafe void ReleaseSharedPtr(boost.ga* pointer)
    {
        boost.detail.shared_count* count;
        count = (boost.detail.shared_count*)((int)pointer + 4);
        if (*(int*)count != 0)
        {
            ReleaseSharedCount(*(int*)count);
        }
    }

    /// <summary>
    /// Scans the device list control, which sits at offset 736, from the top. For each row, its
    /// item data is used as an index into the device array at offset 712. The array's count is at
    /// offset 8 and its buffer of 8-byte shared-pointer entries is at offset 4. Returns the first
    /// row whose device string matches deviceID, or -1 if none does or the list is empty.
    /// </summary>
    internal static unsafe int FindDeviceItemIndex(COutputAndMOPage* page, ATL.CStringW* deviceID)
    {
        boost.DevicePtr* entry;
        entry = null;
        int index;
        int itemData;
        int result;
        DeviceArray* devices;
        HWND__* listHwnd;
        result = -1;
        index = 0;
        while (true)
        {
            listHwnd = (HWND__*)*(int*)((int)page + 736 + 32);
            // The item count is asked for again on every pass (4100 is the list-view
            // get-item-count message), so the loop follows the list as it is when each row is
            // checked.
            if (index >= SendMessageW(listHwnd, 4100, 0, 0))
            {
                break;
            }
            itemData = (int)GetItemData((CListCtrl*)((int)page + 736), index);
            devices = (DeviceArray*)((int)page + 712);
            // Item data outside 0 to count-1 throws, so a row that points past the device array is
            // never dereferenced. For example, with 2 devices, item data 2 throws and item data 1
            // reads the entry at buffer + 8.
            if (itemData >= 0 && itemData < *(int*)((int)devices + 8))
            {
                entry = (boost.DevicePtr*)(*(int*)((int)devices + 4) + itemData * 8);
            }
            else
            {
                AfxThrowInvalidArgException();
            }
            int matches;
            // The first word of the entry is the device object pointer, and the string at offset
            // 12 inside that object is compared. A result of 0 from CompareString means equal.
            if (CompareString((ATL.CStringW*)(*(int*)entry + 12), GetString((ATL.CSimpleStringT*)deviceID)) == 0)
            {
                matches = 1;
            }
            else
            {
                matches = 0;
            }
            if (matches != 0)
            {
                result = index;
                break;
            }
            index = index + 1;
        }
        return result;
    }

    /// <summary>
    /// Finds the row for deviceID and sets the selected state bit (mask 2, value 2) on it. Returns
    /// false when no row matches. Otherwise it returns true only if SetItemState reports exactly 1.
    /// </summary>
    internal static unsafe bool SelectDeviceItem(COutputAndMOPage* page, ATL.CStringW* deviceID)
    {
        bool result;
        int index;
        index = FindDeviceItemIndex(page, deviceID);
        if (index != -1)
        {
            int succeeded;
            if (SetItemState((CListCtrl*)((int)page + 736), index, 2u, 2u) == 1)
            {
                succeeded = 1;
            }
            else
            {
                succeeded = 0;
            }
            result = succeeded != 0;
        }
        else
        {
            result = false;
        }
        return result;
    }

    /// <summary>
    /// Releases the string constructed at offset 4 by InitDeviceUIInfo. No other field of the block
    /// needs cleanup.
    /// </summary>
    internal static unsafe void DestroyDeviceUIInfo(COutputAndMOPage.DeviceUIInfo* info)
    {
        DestroyString((ATL.CStringW*)((int)info + 4));
    }

    /// <summary>
    /// Binds five controls of the output page to their member windows and binds the text of control
    /// 3205 to the string at offset 900. That is the same field OutputAndMOPageLoadConfig fills.
    /// </summary>
    internal static unsafe void OutputAndMOPageDoDataExchange(COutputAndMOPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 3180, (CWnd*)((int)page + 192));
        DDX_Control(pDX, 3293, (CWnd*)((int)page + 576));
        DDX_Control(pDX, 3184, (CWnd*)((int)page + 320));
        DDX_Control(pDX, 3262, (CWnd*)((int)page + 736));
        DDX_Control(pDX, 3257, (CWnd*)((int)page + 448));
        DDX_Text(pDX, 3205, (ATL.CStringW*)((int)page + 900));
    }

    internal static unsafe AFX_MSGMAP* GetOutputAndMOPageMessageMap(COutputAndMOPage* page)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetOutputAndMOPageThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// Any item change in the device list refreshes the device buttons. The notification result is
    /// always 0.
    /// </summary>
    internal static unsafe void OnDeviceListItemChanged(COutputAndMOPage* page, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
        UpdateDeviceButtons(page);
    }

    /// <summary>
    /// Activating a device item does nothing beyond reporting 0 as the notification result.
    /// </summary>
    internal static unsafe void OnDeviceListItemActivate(COutputAndMOPage* page, tagNMHDR* pNMHDR, int* pResult)
    {
        *pResult = 0;
    }

    internal static unsafe void DestroyBrowseFolderWithEditDlg(CBrowseFolderWithEditDlg* dialog)
    {
        DestroyBrowseFolderDlg((CBrowseFolderDlg*)dialog);
    }

    /// <summary>
    /// Uses the same count-then-elements layout as the page-array overload, but the elements are
    /// 8-byte device entries. On load, the resize happens before offsets 4 and 8 are read.
    /// </summary>
    internal static unsafe void SerializeArray(DeviceArray* array, CArchive* archive)
    {
        int isStoring;
        if ((*(int*)((int)archive + 24) & 1) == 0)
        {
            isStoring = 1;
        }
        else
        {
            isStoring = 0;
        }
        if (isStoring != 0)
        {
            ArchiveWriteCount(archive, (uint)*(int*)((int)array + 8));
        }
        else
        {
            uint count;
            count = ArchiveReadCount(archive);
            SetSize(array, (int)count, -1);
        }
        SerializeElements(archive, (boost.DevicePtr*)*(int*)((int)array + 4), *(int*)((int)array + 8));
    }

    /// <summary>
    /// Copies the 8-byte device entries as raw bytes, so each entry's object pointer and
    /// count-block pointer are written or read as plain values. Reference counts are not changed.
    /// </summary>
    internal static unsafe void SerializeElements(CArchive* ar, boost.DevicePtr* pElements, int nCount)
    {
        uint remainingToRead;
        uint remainingToWrite;
        uint readCount;
        boost.DevicePtr* readPtr;
        uint writeCount;
        boost.DevicePtr* writePtr;
        uint bytesToRead;
        int argsValid;
        if (nCount != 0 && pElements == null)
        {
            argsValid = 0;
        }
        else
        {
            argsValid = 1;
        }
        uint bytesRead;
        if (argsValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int isStoring;
        if ((*(int*)((int)ar + 24) & 1) == 0)
        {
            isStoring = 1;
        }
        else
        {
            isStoring = 0;
        }
        if (isStoring != 0)
        {
            remainingToWrite = (uint)nCount;
            writePtr = pElements;
            while (remainingToWrite > 0)
            {
                // The chunk limit is 268435455 elements, which is 2147483640 bytes, so each byte
                // count stays within a signed 32-bit value. For example, 5 entries are sent as one
                // chunk of 40 bytes.
                if (remainingToWrite < 268435455)
                {
                    writeCount = remainingToWrite;
                }
                else
                {
                    writeCount = 268435455;
                }
                ArchiveWrite(ar, writePtr, writeCount * 8u);
                remainingToWrite = remainingToWrite - writeCount;
                writePtr = (boost.DevicePtr*)((int)writePtr + (int)(writeCount * 8u));
            }
        }
        else
        {
            remainingToRead = (uint)nCount;
            readPtr = pElements;
            while (remainingToRead > 0)
            {
                if (remainingToRead < 268435455)
                {
                    readCount = remainingToRead;
                }
                else
                {
                    readCount = 268435455;
                }
                bytesToRead = readCount * 8u;
                bytesRead = ArchiveRead(ar, readPtr, bytesToRead);
                if (bytesRead != bytesToRead)
                {
                    AfxThrowArchiveException(3, 0);
                }
                remainingToRead = remainingToRead - readCount;
                readPtr = (boost.DevicePtr*)((int)readPtr + (int)(readCount * 8u));
            }
        }
    }

    /// <summary>
    /// Same chunked raw copy as the page-pointer overload, applied to 4-byte ints.
    /// </summary>
    internal static unsafe void SerializeElements(CArchive* ar, int* pElements, int nCount)
    {
        uint remainingToRead;
        uint remainingToWrite;
        uint readCount;
        int* readPtr;
        uint writeCount;
        int* writePtr;
        uint bytesToRead;
        int argsValid;
        if (nCount != 0 && pElements == null)
        {
            argsValid = 0;
        }
        else
        {
            argsValid = 1;
        }
        uint bytesRead;
        if (argsValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        int isStoring;
        if ((*(int*)((int)ar + 24) & 1) == 0)
        {
            isStoring = 1;
        }
        else
        {
            isStoring = 0;
        }
        if (isStoring != 0)
        {
            remainingToWrite = (uint)nCount;
            writePtr = pElements;
            while (remainingToWrite > 0)
            {
                if (remainingToWrite < 536870911)
                {
                    writeCount = remainingToWrite;
                }
                else
                {
                    writeCount = 536870911;
                }
                ArchiveWrite(ar, writePtr, writeCount * 4u);
                remainingToWrite = remainingToWrite - writeCount;
                writePtr = (int*)((int)writePtr + (int)(writeCount * 4u));
            }
        }
        else
        {
            remainingToRead = (uint)nCount;
            readPtr = pElements;
            while (remainingToRead > 0)
            {
                if (remainingToRead < 536870911)
                {
                    readCount = remainingToRead;
                }
                else
                {
                    readCount = 536870911;
                }
                bytesToRead = readCount * 4u;
                bytesRead = ArchiveRead(ar, readPtr, bytesToRead);
                if (bytesRead != bytesToRead)
                {
                    AfxThrowArchiveException(3, 0);
                }
                remainingToRead = remainingToRead - readCount;
                readPtr = (int*)((int)readPtr + (int)(readCount * 4u));
            }
        }
    }

    /// <summary>
    /// Throws if either pointer is null. It returns 1 when the string equals the C string that
    /// pElement2 points to, and 0 otherwise. The result only tells equal from not equal; it gives
    /// no ordering.
    /// </summary>
    internal static unsafe int CompareElements(ATL.CStringW* pElement1, char** pElement2)
    {
        int argsValid;
        if (pElement1 != null && pElement2 != null)
        {
            argsValid = 1;
        }
        else
        {
            argsValid = 0;
        }
        int result;
        char* text;
        if (argsValid == 0)
        {
            AfxThrowInvalidArgException();
        }
        text = (char*)*(int*)pElement2;
        int equal;
        if (CompareString(pElement1, text) == 0)
        {
            equal = 1;
        }
        else
        {
            equal = 0;
        }
        result = equal;
        return result;
    }

    internal static unsafe int LoadBitmapResource(CBitmap* bitmap, uint nIDResource)
    {
        int result;
        // First finds the resource module that holds a bitmap resource with this ID, then loads
        // the bitmap from that module and attaches the handle to the CBitmap. Returns the attach
        // result.
        result = AttachGdiObject((CGdiObject*)bitmap, LoadBitmapW(AfxFindResourceHandle((ushort)nIDResource, 2), (ushort)nIDResource));
        return result;
    }

    /// <summary>
    /// The position stores the item index plus 1, so 0 means no more items. For example, pos = 1
    /// returns item 0. If the next selected item after 0 is 3, pos becomes 4. When the query finds
    /// no further selected item it returns -1, and pos becomes 0, which ends the iteration.
    /// </summary>
    internal static unsafe int GetNextSelectedItem(CListCtrl* list, __POSITION** pos)
    {
        uint index;
        int result;
        index = (uint)(*(int*)pos - 1);
        HWND__* listHwnd;
        listHwnd = (HWND__*)*(int*)((int)list + 32);
        *(int*)pos = SendMessageW(listHwnd, 4108, index, 2) + 1;
        result = (int)index;
        return result;
    }

    /// <summary>
    /// Returns the dialog runtime class as the base class of the plugin info dialog.
    /// </summary>
    internal static unsafe CRuntimeClass* GetPluginInfoDlgBaseClass()
    {
        CRuntimeClass* runtimeClass;
        runtimeClass = GetDialogClass();
        return runtimeClass;
    }

    internal static unsafe AFX_MSGMAP* GetPluginInfoDlgMessageMap(CPluginInfoDlg* dialog)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetPluginInfoDlgThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// Binds five controls of the plugin info dialog, including control 1, to their member windows
    /// at fixed offsets.
    /// </summary>
    internal static unsafe void PluginInfoDlgDoDataExchange(CPluginInfoDlg* dialog, CDataExchange* pDX)
    {
        DDX_Control(pDX, 1023, (CWnd*)((int)dialog + 560));
        DDX_Control(pDX, 1024, (CWnd*)((int)dialog + 704));
        DDX_Control(pDX, 1025, (CWnd*)((int)dialog + 224));
        DDX_Control(pDX, 1026, (CWnd*)((int)dialog + 368));
        DDX_Control(pDX, 1, (CWnd*)((int)dialog + 864));
    }

    /// <summary>
    /// Releases the count block at offset 4 if it is nonzero, the same as the other
    /// ReleaseSharedPtr overloads.
    /// </summary>
    internal static unsafe void ReleaseSharedPtr(boost.gj* pointer)
    {
        boost.detail.shared_count* count;
        count = (boost.detail.shared_count*)((int)pointer + 4);
        if (*(int*)count != 0)
        {
            ReleaseSharedCount(*(int*)count);
        }
    }

    /// <summary>
    /// Releases the count block at offset 4 if it is nonzero, the same as the other
    /// ReleaseSharedPtr overloads.
    /// </summary>
    internal static unsafe void ReleaseSharedPtr(boost.gk* pointer)
    {
        boost.detail.shared_count* count;
        count = (boost.detail.shared_count*)((int)pointer + 4);
        if (*(int*)count != 0)
        {
            ReleaseSharedCount(*(int*)count);
        }
    }

    internal static unsafe AFX_MSGMAP* GetPluginsPageMessageMap(CPluginsPage* page)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetPluginsPageThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// Binds the thirteen controls of the plugins page. The two check list boxes at offsets 336 and
    /// 512 and the multi-check list control at offset 688 are used by the selection, toggle and
    /// warning helpers below.
    /// </summary>
    internal static unsafe void PluginsPageDoDataExchange(CPluginsPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 3168, (CWnd*)((int)page + 208));
        DDX_Control(pDX, 3159, (CWnd*)((int)page + 336));
        DDX_Control(pDX, 3160, (CWnd*)((int)page + 512));
        DDX_Control(pDX, 3332, (CWnd*)((int)page + 688));
        DDX_Control(pDX, 3166, (CWnd*)((int)page + 872));
        DDX_Control(pDX, 3167, (CWnd*)((int)page + 1000));
        DDX_Control(pDX, 3165, (CWnd*)((int)page + 1640));
        DDX_Control(pDX, 3163, (CWnd*)((int)page + 1128));
        DDX_Control(pDX, 3161, (CWnd*)((int)page + 1256));
        DDX_Control(pDX, 3164, (CWnd*)((int)page + 1384));
        DDX_Control(pDX, 3162, (CWnd*)((int)page + 1512));
        DDX_Control(pDX, 3276, (CWnd*)((int)page + 1768));
        DDX_Control(pDX, 3277, (CWnd*)((int)page + 1896));
    }

    /// <summary>
    /// Keeps only one list selected at a time. A valid selection in the first list enables button
    /// 3162, clears any selection in the second list, and clears the selection in the multi-check
    /// control. Buttons 3167 and 3164, which belong to the other two lists, are always disabled.
    /// </summary>
    internal static unsafe void OnFirstListSelChange(CPluginsPage* page)
    {
        int otherSelection;
        int enable;
        bool hasSelection;
        int isValid;
        int selection;
        HWND__* otherSetHwnd;
        HWND__* otherGetHwnd;
        int otherCount;
        HWND__* otherCountHwnd;
        HWND__* countHwnd;
        HWND__* selectionHwnd;
        selectionHwnd = (HWND__*)*(int*)((int)page + 336 + 32);
        // The selection counts as valid only if it is 0 or more and less than the item count,
        // using the list-box get-selection and get-count messages. A list with no selection
        // reports -1, which fails the first test.
        selection = SendMessageW(selectionHwnd, 392, 0, 0);
        isValid = 0;
        if (selection >= 0)
        {
            countHwnd = (HWND__*)*(int*)((int)page + 336 + 32);
            if (selection < SendMessageW(countHwnd, 395, 0, 0))
            {
                isValid = 1;
            }
        }
        hasSelection = isValid != 0;
        if (hasSelection)
        {
            enable = 1;
        }
        else
        {
            enable = 0;
        }
        EnableWindow(GetDlgItem((CWnd*)page, 3162), enable);
        otherCountHwnd = (HWND__*)*(int*)((int)page + 512 + 32);
        otherCount = SendMessageW(otherCountHwnd, 395, 0, 0);
        otherGetHwnd = (HWND__*)*(int*)((int)page + 512 + 32);
        otherSelection = SendMessageW(otherGetHwnd, 392, 0, 0);
        if (otherSelection >= 0 && otherSelection < otherCount)
        {
            otherSetHwnd = (HWND__*)*(int*)((int)page + 512 + 32);
            // Setting the selection to -1 (uint.MaxValue) clears the second list's selection. The
            // message is only sent when that list actually has a valid selection.
            SendMessageW(otherSetHwnd, 390, uint.MaxValue, 0);
        }
        if (hasSelection)
        {
            SelectItem((CMultiCheckListCtrl*)((int)page + 688), -1);
        }
        EnableWindow(GetDlgItem((CWnd*)page, 3167), 0);
        EnableWindow(GetDlgItem((CWnd*)page, 3164), 0);
    }

    /// <summary>
    /// For each row of the check list box, the row's item data is used as the key and the row's
    /// check state is written into the map. Any nonzero check state counts as checked. If two rows
    /// share the same item data, the later row's state overwrites the earlier one.
    /// </summary>
    internal static unsafe void StoreCheckStates(CPluginsPage* page, CCheckListBox* ctlListBox, UIntToBoolMap* searchPluginsMap)
    {
        int index;
        uint itemData;
        HWND__* dataHwnd;
        bool isChecked;
        int count;
        HWND__* countHwnd;
        countHwnd = (HWND__*)*(int*)((int)ctlListBox + 32);
        count = SendMessageW(countHwnd, 395, 0, 0);
        for (index = 0; index < count; index = index + 1)
        {
            int checkedFlag;
            if (GetCheck(ctlListBox, index) != 0)
            {
                checkedFlag = 1;
            }
            else
            {
                checkedFlag = 0;
            }
            isChecked = checkedFlag != 0;
            dataHwnd = (HWND__*)*(int*)((int)ctlListBox + 32);
            itemData = (uint)SendMessageW(dataHwnd, 409, (uint)index, 0);
            *(bool*)GetMapValue(searchPluginsMap, itemData) = isChecked;
        }
    }

    /// <summary>
    /// Mirror of OnFirstListSelChange for the second list. A valid selection enables buttons 3164
    /// and 3167 and clears the first list's selection, while 3162 is always disabled. Unlike the
    /// first handler, this one leaves the multi-check control's selection alone.
    /// </summary>
    internal static unsafe void OnSecondListSelChange(CPluginsPage* page)
    {
        int enableOther;
        int otherSelection;
        int enable;
        bool hasSelection;
        int isValid;
        int selection;
        HWND__* otherSetHwnd;
        HWND__* otherGetHwnd;
        int otherCount;
        HWND__* otherCountHwnd;
        HWND__* countHwnd;
        HWND__* selectionHwnd;
        selectionHwnd = (HWND__*)*(int*)((int)page + 512 + 32);
        selection = SendMessageW(selectionHwnd, 392, 0, 0);
        isValid = 0;
        if (selection >= 0)
        {
            countHwnd = (HWND__*)*(int*)((int)page + 512 + 32);
            if (selection < SendMessageW(countHwnd, 395, 0, 0))
            {
                isValid = 1;
            }
        }
        hasSelection = isValid != 0;
        if (hasSelection)
        {
            enable = 1;
        }
        else
        {
            enable = 0;
        }
        EnableWindow(GetDlgItem((CWnd*)page, 3164), enable);
        otherCountHwnd = (HWND__*)*(int*)((int)page + 336 + 32);
        otherCount = SendMessageW(otherCountHwnd, 395, 0, 0);
        otherGetHwnd = (HWND__*)*(int*)((int)page + 336 + 32);
        otherSelection = SendMessageW(otherGetHwnd, 392, 0, 0);
        if (otherSelection >= 0 && otherSelection < otherCount)
        {
            otherSetHwnd = (HWND__*)*(int*)((int)page + 336 + 32);
            SendMessageW(otherSetHwnd, 390, uint.MaxValue, 0);
        }
        if (hasSelection)
        {
            enableOther = 1;
        }
        else
        {
            enableOther = 0;
        }
        EnableWindow(GetDlgItem((CWnd*)page, 3167), enableOther);
        EnableWindow(GetDlgItem((CWnd*)page, 3162), 0);
    }

    /// <summary>
    /// Flips the check state of every row in the first check list box.
    /// </summary>
    internal static unsafe void ToggleFirstListChecks(CPluginsPage* page)
    {
        ToggleChecks(page, (CCheckListBox*)((int)page + 336));
    }

    /// <summary>
    /// Flips the check state of every row in the second check list box.
    /// </summary>
    internal static unsafe void ToggleSecondListChecks(CPluginsPage* page)
    {
        ToggleChecks(page, (CCheckListBox*)((int)page + 512));
    }

    /// <summary>
    /// Rows whose check state is 0 become checked, and every other state, including any nonzero
    /// state other than 1, becomes 0. For example, checks of 1, 0 and 2 become 0, 1 and 0. An empty
    /// list is left unchanged.
    /// </summary>
    internal static unsafe void ToggleChecks(CPluginsPage* page, CCheckListBox* ctlListBox)
    {
        int index;
        int newCheck;
        int count;
        HWND__* countHwnd;
        countHwnd = (HWND__*)*(int*)((int)ctlListBox + 32);
        count = SendMessageW(countHwnd, 395, 0, 0);
        for (index = 0; index < count; index = index + 1)
        {
            if (GetCheck(ctlListBox, index) == 0)
            {
                newCheck = 1;
            }
            else
            {
                newCheck = 0;
            }
            SetCheck(ctlListBox, index, newCheck);
        }
    }

    internal static unsafe void OnSelectAll(CPluginsPage* page)
    {
        SetAllChecks(page, true);
    }

    internal static unsafe void OnSelectNone(CPluginsPage* page)
    {
        SetAllChecks(page, false);
    }

    /// <summary>
    /// Writes the item data of the selected row of the multi-check control into uiDllId and returns
    /// true. With no selection it returns false and leaves uiDllId untouched, so callers must check
    /// the result before reading it.
    /// </summary>
    internal static unsafe bool GetSelectedDllId(CPluginsPage* page, uint* uiDllId)
    {
        bool result;
        int selection;
        selection = GetSelectedItem((CMultiCheckListCtrl*)((int)page + 688));
        if (selection < 0)
        {
            result = false;
        }
        else
        {
            *uiDllId = GetItemData((CListCtrl*)((int)page + 688), selection);
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Releases the count block at offset 4 if it is nonzero, the same as the other
    /// ReleaseSharedPtr overloads.
    /// </summary>
    internal static unsafe void ReleaseSharedPtr(boost.gl* pointer)
    {
        boost.detail.shared_count* count;
        count = (boost.detail.shared_count*)((int)pointer + 4);
        if (*(int*)count != 0)
        {
            ReleaseSharedCount(*(int*)count);
        }
    }

    internal static unsafe bool PluginsPageHasWarning(CPluginsPage* page, ATL.CStringW* warningMessage)
    {
        bool result;
        // The warning applies only when nothing is checked in all three plugin lists. Because &&
        // stops at the first false, a checked item in the first list skips the other two checks.
        // In the warning case, string resource 5017 is loaded into warningMessage.
        if (AreAllUnchecked((CCustomCheckListBox*)((int)page + 336)) && AreAllUnchecked((CCustomCheckListBox*)((int)page + 512)) && AreAllUnchecked((CMultiCheckListCtrl*)((int)page + 688)))
        {
            LoadString(warningMessage, 5017u);
            result = true;
        }
        else
        {
            result = false;
        }
        return result;
    }

    internal static unsafe void DestroyUpdaters(std.UpdaterVector* updaters)
    {
        FreeUpdaters(updaters);
    }

    /// <summary>
    /// Appends a copy of _Val to a vector of 16-byte updater elements. The vector holds its first
    /// pointer at offset 0, its end pointer at offset 4 and its capacity end at offset 8. A growth
    /// is requested whenever the end pointer has reached the capacity end.
    /// </summary>
    internal static unsafe void PushBackUpdater(std.UpdaterVector* updaters, CPluginStateUpdater* _Val)
    {
        CPluginStateUpdater* newSlot;
        CPluginStateUpdater* endSlot;
        int isInside;
        CPluginStateUpdater* source;
        uint offset;
        CPluginStateUpdater* first;
        CPluginStateUpdater* last;
        last = (CPluginStateUpdater*)*(int*)((int)updaters + 4);
        // Checks whether _Val lies inside the vector's own storage. Growing may move that storage,
        // so a pointer taken from inside it could become stale.
        if (_Val < last && !((CPluginStateUpdater*)*(int*)updaters > _Val))
        {
            isInside = 1;
        }
        else
        {
            isInside = 0;
        }
        if (isInside != 0)
        {
            first = (CPluginStateUpdater*)*(int*)updaters;
            // The element index is saved before growing, and the source address is rebuilt from
            // the possibly new buffer. For example, if _Val is first + 32, the offset is 2, and
            // after growing the copy is made from newFirst + 32.
            offset = (uint)(((int)_Val - (int)first) >> 4);
            if (*(int*)((int)updaters + 4) == *(int*)((int)updaters + 8))
            {
                GrowUpdaters(updaters, 1u);
            }
            source = (CPluginStateUpdater*)(*(int*)updaters + (int)(offset * 16u));
            endSlot = (CPluginStateUpdater*)*(int*)((int)updaters + 4);
            // The copy is made only into a non-null slot. The end pointer then advances by one
            // element in either case.
            if (endSlot != null)
            {
                CopyUpdater(endSlot, source);
            }
            *(int*)((int)updaters + 4) = *(int*)((int)updaters + 4) + 16;
        }
        else
        {
            if (*(int*)((int)updaters + 4) == *(int*)((int)updaters + 8))
            {
                GrowUpdaters(updaters, 1u);
            }
            newSlot = (CPluginStateUpdater*)*(int*)((int)updaters + 4);
            if (newSlot != null)
            {
                CopyUpdater(newSlot, _Val);
            }
            *(int*)((int)updaters + 4) = *(int*)((int)updaters + 4) + 16;
        }
    }

    /// <summary>
    /// Writes the vector's end pointer into the iterator and returns that same iterator.
    /// </summary>
    internal static unsafe std.UpdaterIterator* GetUpdatersEnd(std.UpdaterVector* updaters, std.UpdaterIterator* iterator)
    {
        std.UpdaterIterator* result;
        CPluginStateUpdater* last;
        last = (CPluginStateUpdater*)*(int*)((int)updaters + 4);
        *(int*)iterator = (int)last;
        result = iterator;
        return result;
    }

    /// <summary>
    /// Returns true for an empty list and stops at the first row with a nonzero check state. The
    /// item count is asked for again on every pass.
    /// </summary>
    internal static unsafe bool AreAllUnchecked(CCustomCheckListBox* ctlListBox)
    {
        int index;
        bool result;
        HWND__* countHwnd;
        result = true;
        index = 0;
        while (true)
        {
            countHwnd = (HWND__*)*(int*)((int)ctlListBox + 32);
            if (index >= SendMessageW(countHwnd, 395, 0, 0))
            {
                break;
            }
            if (0 != GetCheck((CCheckListBox*)ctlListBox, index))
            {
                result = false;
                break;
            }
            index = index + 1;
        }
        return result;
    }

    /// <summary>
    /// Same rule as the list-box overload: an empty control returns true, and the first checked row
    /// returns false.
    /// </summary>
    internal static unsafe bool AreAllUnchecked(CMultiCheckListCtrl* ctlListBox)
    {
        int index;
        bool result;
        result = true;
        index = 0;
        while (index < GetItemCount(ctlListBox))
        {
            if (0 != GetCheck(ctlListBox, index))
            {
                result = false;
                break;
            }
            index = index + 1;
        }
        return result;
    }

    /// <summary>
    /// Throws for a negative index. An index at or beyond the current count grows the array to
    /// exactly nIndex + 1 before assigning. For example, nIndex = 5 with 3 elements resizes to 6,
    /// then assigns slot 5 at buffer + 20.
    /// </summary>
    internal static unsafe void SetAtGrow(StringArray* array, int nIndex, ATL.CStringW* newElement)
    {
        if (nIndex < 0)
        {
            AfxThrowInvalidArgException();
        }
        if (nIndex >= *(int*)((int)array + 8))
        {
            SetSize(array, nIndex + 1, -1);
        }
        AssignString((ATL.CStringW*)(*(int*)((int)array + 4) + nIndex * 4), newElement);
    }

    /// <summary>
    /// Reports no deleter for this control block, regardless of the input.
    /// </summary>
    internal static unsafe void* GetUntypedDeleter(boost.detail.ConverterControlBlock* counted)
    {
        void* result;
        result = null;
        return result;
    }

    /// <summary>
    /// Returns null for every requested type, so no typed deleter can be retrieved from this
    /// control block.
    /// </summary>
    internal static unsafe void* GetDeleter(boost.detail.ConverterControlBlock* counted, type_info* typeInfo)
    {
        void* result;
        result = null;
        return result;
    }

    /// <summary>
    /// Deletes the converter whose pointer is stored at offset 12 of the control block, using a
    /// size of 4.
    /// </summary>
    internal static unsafe void DisposeConverter(boost.detail.ConverterControlBlock* counted)
    {
        INativeToManagedConverter* converter;
        converter = (INativeToManagedConverter*)*(int*)((int)counted + 12);
        delete(converter, 4);
    }

    internal static unsafe void DeleteConverter(INativeToManagedConverter* converter)
    {
        delete(converter, 4);
    }

    /// <summary>
    /// Returns the message map of the radio and wish page.
    /// </summary>
    internal static unsafe AFX_MSGMAP* GetRadioAndWishPageMessageMap(CRadioAndWishPage* page)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetRadioAndWishPageThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// Binds the check box 3326 to the int at offset 576 and three controls to member windows.
    /// LoadConfig and OnWishlistSettings fill the int at offset 576 before pushing it to the
    /// dialog.
    /// </summary>
    internal static unsafe void RadioAndWishPageDoDataExchange(CRadioAndWishPage* page, CDataExchange* pDX)
    {
        DDX_Check(pDX, 3326, (int*)((int)page + 576));
        DDX_Control(pDX, 3044, (CWnd*)((int)page + 320));
        DDX_Control(pDX, 3034, (CWnd*)((int)page + 192));
        DDX_Control(pDX, 3296, (CWnd*)((int)page + 448));
    }

    internal static unsafe int RadioAndWishPageInitDialog(CRadioAndWishPage* page)
    {
        // Base dialog initialization runs before UpdateData, so the controls exist when the field
        // values are pushed into them.
        DialogOnInitDialog((CDialog*)page);
        UpdateData((CWnd*)page, 0);
        // Without the radio feature, four controls are hidden. Without the wishes feature, four
        // controls stay visible but are disabled. RefreshPageState runs after both checks.
        if (!TormeraComponents.TormeraInfo.Instance.HasRadio)
        {
            ShowWindow(GetDlgItem((CWnd*)page, 3296), 0);
            ShowWindow(GetDlgItem((CWnd*)page, 3298), 0);
            ShowWindow(GetDlgItem((CWnd*)page, 3299), 0);
            ShowWindow(GetDlgItem((CWnd*)page, 3297), 0);
        }
        if (!TormeraComponents.TormeraInfo.Instance.HasWishes)
        {
            EnableWindow(GetDlgItem((CWnd*)page, 3044), 0);
            EnableWindow(GetDlgItem((CWnd*)page, 3303), 0);
            EnableWindow(GetDlgItem((CWnd*)page, 3302), 0);
            EnableWindow(GetDlgItem((CWnd*)page, 3293), 0);
        }
        RefreshPageState(page);
        int result;
        // Returns 1, the value MFC's OnInitDialog convention uses to let the framework set the
        // default focus.
        result = 1;
        return result;
    }

    internal static unsafe void RadioAndWishPageLoadConfig(CRadioAndWishPage* page, CConfigData* configData)
    {
        int checkState;
        // Stores 1 or 0 in the check field from the config flag, then UpdateData(FALSE) shows it
        // in check box 3326.
        if (GetDownloadOneResultPerPlugin(configData))
        {
            checkState = 1;
        }
        else
        {
            checkState = 0;
        }
        *(int*)((int)page + 576) = checkState;
        UpdateData((CWnd*)page, 0);
    }

    internal static unsafe void OnRadioStationsRestrictions(CRadioAndWishPage* page)
    {
        // The page holds the options dialog's handle holder at offset 184. Its managed target
        // supplies the kernel that shows the restrictions dialog.
        GetOptionsDialogTarget((PageDialogRoot*)((int)page + 184)).getTormeraKernel().ShowRadioStationsRestrictionsDialog();
    }

    internal static unsafe void OnWishlistSettings(CRadioAndWishPage* page)
    {
        // After the wishlist settings dialog closes, the check field is reloaded from the managed
        // post-processing config, pushed to the control, and the page state is refreshed. This way
        // the page shows the value the config holds after that dialog.
        TormeraComponents.TormeraGUICallbacks.Action_ShowWishlistSettingsDialogFromOptions.Invoke(GetOptionsDialog((PageDialogRoot*)((int)page + 184)));
        int checkState;
        if (ManagedConfig.PostProcessingConfig.Instance.DownloadOneResultPerPlugin)
        {
            checkState = 1;
        }
        else
        {
            checkState = 0;
        }
        *(int*)((int)page + 576) = checkState;
        UpdateData((CWnd*)page, 0);
        RefreshPageState(page);
    }

    /// <summary>
    /// Opens the advanced filter settings dialog through the kernel of the managed options dialog
    /// stored at offset 184.
    /// </summary>
    internal static unsafe void OnFilterSettingsAdvanced(CRadioAndWishPage* page)
    {
        GetOptionsDialogTarget((PageDialogRoot*)((int)page + 184)).getTormeraKernel().ShowFilterSettingsAdvancedDialog();
    }

    internal static unsafe void OnClearWishResults(CRadioAndWishPage* page)
    {
        byte isFirstFormat;
        // Passes true to clearResults only when the wishlist media format type is 0. Any other
        // value passes false.
        if (ManagedConfig.WishlistJobSettingsConfig.Instance.MediaFormatType == 0)
        {
            isFirstFormat = 1;
        }
        else
        {
            isFirstFormat = 0;
        }
        TormeraComponents.Wishes.ClipIdFilter.Instance.clearResults(isFirstFormat != 0);
        RefreshPageState(page);
    }

    /// <summary>
    /// Frees the module's GCHandle and zeroes the holder. It uses the same holder layout as the
    /// options-dialog overload.
    /// </summary>
    [System.Security.SecurityCritical]
    [System.Diagnostics.DebuggerStepThrough]
    internal static unsafe void FreeHandle(ModuleRoot* holder)
    {
        IntPtr handlePtr;
        handlePtr = new IntPtr(*(int*)holder);
        System.Runtime.InteropServices.GCHandle handle;
        handle = (System.Runtime.InteropServices.GCHandle)handlePtr;
        handle.Free();
        *(int*)holder = 0;
    }

    /// <summary>
    /// Allocates a GCHandle with a null target for the module holder and stores its 32-bit value in
    /// the holder's first 4 bytes.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    [System.Security.SecuritySafeCritical]
    internal static unsafe ModuleRoot* AllocHandle(ModuleRoot* holder)
    {
        IntPtr handlePtr;
        handlePtr = (IntPtr)System.Runtime.InteropServices.GCHandle.Alloc(null);
        *(int*)holder = (int)handlePtr.ToPointer();
        return holder;
    }

    /// <summary>
    /// Registers FreeModuleHolder with the managed atexit list so that it runs when the module
    /// shuts down.
    /// </summary>
    internal static unsafe void RegisterAtExit()
    {
        _atexit_m(&FreeModuleHolder);
    }

    internal static unsafe AFX_MSGMAP* GetUISettingsPageMessageMap(CUISettingsPage* page)
    {
        AFX_MSGMAP* messageMap;
        messageMap = GetUISettingsPageThisMessageMap();
        return messageMap;
    }

    /// <summary>
    /// The first five controls are always bound. Each later pair of control binding and check value
    /// is bound only when that control exists in the dialog, so a template without it skips both.
    /// The check values are ints stored 4 bytes apart, from offset 2656 to 2692.
    /// </summary>
    internal static unsafe void UISettingsPageDoDataExchange(CUISettingsPage* page, CDataExchange* pDX)
    {
        DDX_Control(pDX, 3404, (CWnd*)((int)page + 480));
        DDX_Control(pDX, 3030, (CWnd*)((int)page + 992));
        DDX_Control(pDX, 3045, (CWnd*)((int)page + 1120));
        DDX_Control(pDX, 3025, (CWnd*)((int)page + 192));
        DDX_Control(pDX, 3032, (CWnd*)((int)page + 736));
        if (GetDlgItem((CWnd*)page, 3035) != null)
        {
            DDX_Control(pDX, 3035, (CWnd*)((int)page + 1248));
        }
        if (GetDlgItem((CWnd*)page, 3300) != null)
        {
            DDX_Control(pDX, 3300, (CWnd*)((int)page + 1376));
            DDX_Check(pDX, 3300, (int*)((int)page + 2656));
        }
        if (GetDlgItem((CWnd*)page, 3303) != null)
        {
            DDX_Control(pDX, 3303, (CWnd*)((int)page + 1504));
            DDX_Check(pDX, 3303, (int*)((int)page + 2660));
        }
        if (GetDlgItem((CWnd*)page, 3305) != null)
        {
            DDX_Control(pDX, 3305, (CWnd*)((int)page + 1632));
            DDX_Check(pDX, 3305, (int*)((int)page + 2664));
        }
        if (GetDlgItem((CWnd*)page, 3306) != null)
        {
            DDX_Control(pDX, 3306, (CWnd*)((int)page + 1760));
            DDX_Check(pDX, 3306, (int*)((int)page + 2668));
        }
        if (GetDlgItem((CWnd*)page, 3307) != null)
        {
            DDX_Control(pDX, 3307, (CWnd*)((int)page + 1888));
            DDX_Check(pDX, 3307, (int*)((int)page + 2672));
        }
        if (GetDlgItem((CWnd*)page, 3309) != null)
        {
            DDX_Control(pDX, 3309, (CWnd*)((int)page + 2016));
            DDX_Check(pDX, 3309, (int*)((int)page + 2676));
        }
        if (GetDlgItem((CWnd*)page, 3310) != null)
        {
            DDX_Control(pDX, 3310, (CWnd*)((int)page + 2144));
            DDX_Check(pDX, 3310, (int*)((int)page + 2680));
        }
        if (GetDlgItem((CWnd*)page, 3311) != null)
        {
            DDX_Control(pDX, 3311, (CWnd*)((int)page + 2272));
            DDX_Check(pDX, 3311, (int*)((int)page + 2684));
        }
        if (GetDlgItem((CWnd*)page, 3312) != null)
        {
            DDX_Control(pDX, 3312, (CWnd*)((int)page + 2400));
            DDX_Check(pDX, 3312, (int*)((int)page + 2688));
        }
        if (GetDlgItem((CWnd*)page, 3320) != null)
        {
            DDX_Control(pDX, 3320, (CWnd*)((int)page + 2528));
            DDX_Check(pDX, 3320, (int*)((int)page + 2692));
        }
    }

    internal static unsafe int UISettingsPageInitDialog(CUISettingsPage* page)
    {
        // Runs only the base dialog initialization and returns 1 so the framework sets the default
        // focus.
        DialogOnInitDialog((CDialog*)page);
        int result;
        result = 1;
        return result;
    }
}
