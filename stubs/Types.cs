// Stand-ins for the MFC, ATL, Win32, STL, boost and gcroot types the options dialog uses, with the 32-bit
// layouts the file reads at fixed offsets; a type the file only passes on stays empty.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CWnd { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CDialog { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CListCtrl { }
[StructLayout(LayoutKind.Sequential, Size = 36)] internal struct CCheckListBox { }
// The base folder-browser dialog: +0 the chosen folder CString.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CBrowseFolderDlg { }
// Stand-in layout: m_bSaveAndValidate, then the dialog whose controls are exchanged.
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CDataExchange { }
// +24 m_nMode (1 = loading), +28 the GCHandle of the stream the stand-in reads and writes.
[StructLayout(LayoutKind.Sequential, Size = 32)] internal struct CArchive { }
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct CRuntimeClass { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CGdiObject { }
[StructLayout(LayoutKind.Sequential, Size = 8)] internal struct CBitmap { }
[StructLayout(LayoutKind.Sequential, Size = 12)] internal struct tagNMHDR { }
internal struct HWND__ { }
internal struct __POSITION { }
internal struct type_info { }
// CMap<UINT,UINT,bool,bool>: the stand-in keeps its pairs in a list of nodes at +4.
[StructLayout(LayoutKind.Sequential, Size = 28)] internal struct UIntToBoolMap { }
// CArray<COptionsPage*>, CArray<boost::shared_ptr<device>>, CArray<CString>.
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct PageArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct DeviceArray { }
[StructLayout(LayoutKind.Sequential, Size = 20)] internal struct StringArray { }
// gcroot holders: a GCHandle as an int.
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct OptionsDialogRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct ModuleRoot { }
[StructLayout(LayoutKind.Sequential, Size = 4)] internal struct PageDialogRoot { }

internal unsafe struct AFX_MSGMAP
{
    // delegate*<AFX_MSGMAP*>, kept as void*: a function pointer field naming its own struct sends Mono's type
    // loader into endless recursion.
    internal void* pfnGetBaseMap;
    internal AFX_MSGMAP_ENTRY* lpEntries;
}

internal unsafe struct AFX_MSGMAP_ENTRY
{
    internal uint nMessage;
    internal uint nCode;
    internal uint nID;
    internal uint nSig;
    internal void* pfn;
}

namespace ATL
{
    // CStringW and its CSimpleStringT base: a pointer to a NUL-terminated UTF-16 buffer.
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CStringW { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct CSimpleStringT { }
}

namespace boost
{
    // shared_ptr instances: +0 the object, +4 the control block.
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct DevicePtr { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct ga { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gj { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gk { }
    [StructLayout(LayoutKind.Sequential, Size = 8)] internal struct gl { }
}

namespace boost.detail
{
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct shared_count { }
    // Control block: +0 function table (dispose), +4 use count, +8 weak count, +12 the object.
    [StructLayout(LayoutKind.Sequential, Size = 16)] internal struct ConverterControlBlock { }
}

namespace std
{
    // vector<CPluginStateUpdater>: first, last, end; and its iterator.
    [StructLayout(LayoutKind.Sequential, Size = 12)] internal struct UpdaterVector { }
    [StructLayout(LayoutKind.Sequential, Size = 4)] internal struct UpdaterIterator { }
}
