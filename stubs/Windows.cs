// Stand-in for the Win32 window manager and MFC's window plumbing (CWnd, CDialog, DDX, the list and check
// list controls, message-map routing): dialogs are built from the resource script's templates, their
// controls keep their state, and a control's notification reaches its dialog as MFC routes it.
using System;
using System.Collections.Generic;

internal sealed class ListRow
{
    internal string Text;
    internal int Data;
    internal int Check;
    // LVIS_ bits; 2 = selected.
    internal uint State;
}

internal sealed class Window
{
    internal int Id;
    internal string Kind;
    internal bool Enabled = true;
    internal bool Visible = true;
    internal string Text = "";
    internal int Check;
    // The C++ object: the dialog's own for a dialog, a CWnd holding m_hWnd for a control.
    internal int Object;
    internal Window Parent;
    internal WindowClass Class;
    internal List<ListRow> Rows = new List<ListRow>();
    internal List<Window> Children = new List<Window>();
}

// The virtual functions MFC finds through a dialog object's vtable, each taking the object first.
internal unsafe class WindowClass
{
    internal void* GetMessageMap;
    internal void* DoDataExchange;
    internal void* OnInitDialog;
}

internal partial class Module1
{
    // Message map signatures: handler(this), and handler(this, NMHDR*, LRESULT*).
    internal const uint AfxSig_vv = 1;
    internal const uint AfxSig_vNMHDRpl = 2;
    // A window's handle is its place in this list plus one.
    internal static readonly List<Window> Windows = new List<Window>();
    private static unsafe AFX_MSGMAP* DialogMessageMap;

    internal static unsafe Window WindowOf(void* wnd)
    {
        Window result;
        result = Windows[*(int*)((int)wnd + 32) - 1];
        return result;
    }

    internal static unsafe void AttachWindow(Window window, int wnd)
    {
        Windows.Add(window);
        window.Object = wnd;
        *(int*)(wnd + 32) = Windows.Count;
    }

    // Creates the dialog window of a C++ dialog object from its template and sends it WM_INITDIALOG.
    internal static unsafe void CreateDialogWindow(CWnd* wnd, string templateName, WindowClass windowClass)
    {
        string[] words;
        Window dialog;
        Window control;
        int index;
        words = FindResource("DIALOG", templateName);
        dialog = new Window { Kind = "dialog", Class = windowClass };
        AttachWindow(dialog, (int)wnd);
        for (index = 2; index < words.Length; index = index + 2)
        {
            control = new Window { Id = int.Parse(words[index]), Kind = words[index + 1], Parent = dialog };
            AttachWindow(control, (int)@new((uint)sizeof(CWnd)));
            dialog.Children.Add(control);
        }
        ((delegate*<void*, int>)windowClass.OnInitDialog)(wnd);
    }

    // Sends a control's notification to its dialog as MFC routes it: the dialog's message map, then the base
    // maps; false when no entry takes it.
    internal static unsafe bool RouteNotification(Window control, uint message, uint code)
    {
        bool result;
        AFX_MSGMAP* map;
        AFX_MSGMAP_ENTRY* entry;
        int* header = stackalloc int[3];
        int handlerResult;
        header[0] = *(int*)(control.Object + 32);
        header[1] = control.Id;
        header[2] = (int)code;
        result = false;
        map = ((delegate*<void*, AFX_MSGMAP*>)control.Parent.Class.GetMessageMap)((void*)control.Parent.Object);
        while (map != null && !result)
        {
            for (entry = map->lpEntries; entry->nSig != 0 && !result; entry = entry + 1)
            {
                if (entry->nMessage == message && entry->nCode == code && entry->nID == control.Id)
                {
                    if (entry->nSig == AfxSig_vNMHDRpl)
                    {
                        ((delegate*<void*, tagNMHDR*, int*, void>)entry->pfn)((void*)control.Parent.Object, (tagNMHDR*)header, &handlerResult);
                    }
                    else
                    {
                        ((delegate*<void*, void>)entry->pfn)((void*)control.Parent.Object);
                    }
                    result = true;
                }
            }
            map = map->pfnGetBaseMap == null ? null : ((delegate*<AFX_MSGMAP*>)map->pfnGetBaseMap)();
        }
        return result;
    }

    // What the user's click does: the control's state changes, then its dialog is notified
    // (WM_COMMAND 273 with LBN_SELCHANGE 1 or BN_CLICKED 0, WM_NOTIFY 78 with LVN_ITEMCHANGED).
    internal static unsafe void UserSelect(Window control, int row)
    {
        if (control.Kind == "listbox")
        {
            SendMessageW((HWND__*)*(int*)(control.Object + 32), 390, (uint)row, 0);
            RouteNotification(control, 273, 1);
        }
        else
        {
            SetItemState((CListCtrl*)control.Object, -1, 0, 2);
            if (row >= 0)
            {
                SetItemState((CListCtrl*)control.Object, row, 2, 2);
            }
            RouteNotification(control, 78, unchecked((uint)-101));
        }
    }

    internal static unsafe void UserClick(Window control)
    {
        if (control.Kind == "check")
        {
            control.Check = control.Check == 0 ? 1 : 0;
        }
        RouteNotification(control, 273, 0);
    }

    internal static unsafe AFX_MSGMAP* GetDialogMessageMap()
    {
        AFX_MSGMAP* result;
        // CDialog's own entries (OK, Cancel) are not routed here: an empty map without a base.
        if (DialogMessageMap == null)
        {
            DialogMessageMap = (AFX_MSGMAP*)@new((uint)(sizeof(AFX_MSGMAP) + sizeof(AFX_MSGMAP_ENTRY)));
            DialogMessageMap->lpEntries = (AFX_MSGMAP_ENTRY*)(DialogMessageMap + 1);
        }
        result = DialogMessageMap;
        return result;
    }

    internal static unsafe CWnd* GetDlgItem(CWnd* wnd, int id)
    {
        CWnd* result;
        Window control;
        control = WindowOf(wnd).Children.Find(child => child.Id == id);
        result = control == null ? null : (CWnd*)control.Object;
        return result;
    }

    internal static unsafe void EnableWindow(CWnd* wnd, int enable)
    {
        WindowOf(wnd).Enabled = enable != 0;
    }

    internal static unsafe void ShowWindow(CWnd* wnd, int show)
    {
        WindowOf(wnd).Visible = show != 0;
    }

    internal static unsafe void UpdateData(CWnd* wnd, int saveAndValidate)
    {
        int* exchange = stackalloc int[2];
        exchange[0] = saveAndValidate;
        exchange[1] = (int)wnd;
        ((delegate*<void*, CDataExchange*, void>)WindowOf(wnd).Class.DoDataExchange)(wnd, (CDataExchange*)exchange);
    }

    internal static unsafe int DialogOnInitDialog(CDialog* dialog)
    {
        int result;
        UpdateData((CWnd*)dialog, 0);
        result = 1;
        return result;
    }

    // The control of the exchange's dialog; DDX fails on an id the template does not hold.
    internal static unsafe CWnd* DialogItem(CDataExchange* pDX, int id)
    {
        CWnd* result;
        result = GetDlgItem((CWnd*)*((int*)pDX + 1), id);
        if (result == null)
        {
            throw new InvalidOperationException("the dialog has no control " + id);
        }
        return result;
    }

    internal static unsafe void DDX_Control(CDataExchange* pDX, int id, CWnd* control)
    {
        *(int*)((int)control + 32) = *(int*)((int)DialogItem(pDX, id) + 32);
    }

    internal static unsafe void DDX_Text(CDataExchange* pDX, int id, ATL.CStringW* value)
    {
        Window control;
        control = WindowOf(DialogItem(pDX, id));
        if (*(int*)pDX != 0)
        {
            SetString(value, control.Text);
        }
        else
        {
            control.Text = new string(GetString((ATL.CSimpleStringT*)value));
        }
    }

    internal static unsafe void DDX_Check(CDataExchange* pDX, int id, int* value)
    {
        Window control;
        control = WindowOf(DialogItem(pDX, id));
        if (*(int*)pDX != 0)
        {
            *value = control.Check;
        }
        else
        {
            control.Check = *value;
        }
    }

    internal static unsafe int SendMessageW(HWND__* hwnd, uint message, uint wParam, int lParam)
    {
        int result;
        int index;
        List<ListRow> rows;
        rows = Windows[(int)hwnd - 1].Rows;
        result = -1;
        switch (message)
        {
            case 4100:
            case 395:
                // LVM_GETITEMCOUNT, LB_GETCOUNT
                result = rows.Count;
                break;
            case 4108:
                // LVM_GETNEXTITEM: the next row after wParam whose state holds the lParam bits
                for (index = (int)wParam + 1; index < rows.Count && result == -1; index = index + 1)
                {
                    if ((rows[index].State & lParam) != 0)
                    {
                        result = index;
                    }
                }
                break;
            case 392:
                // LB_GETCURSEL
                result = rows.FindIndex(row => (row.State & 2) != 0);
                break;
            case 390:
                // LB_SETCURSEL: -1 clears the selection
                foreach (ListRow row in rows)
                {
                    row.State = row.State & ~2u;
                }
                if (wParam < rows.Count)
                {
                    rows[(int)wParam].State = rows[(int)wParam].State | 2;
                    result = (int)wParam;
                }
                break;
            case 409:
                // LB_GETITEMDATA
                result = rows[(int)wParam].Data;
                break;
            case 4140:
                // LVM_GETITEMSTATE: the check is the state image, 1 unchecked, 2 checked, in bits 12-15
                result = (int)((rows[(int)wParam].State | (uint)(rows[(int)wParam].Check + 1) << 12) & (uint)lParam);
                break;
            default:
                throw new NotSupportedException("message " + message);
        }
        return result;
    }

    internal static unsafe uint GetItemData(CListCtrl* list, int row)
    {
        uint result;
        result = (uint)WindowOf(list).Rows[row].Data;
        return result;
    }

    internal static unsafe int SetItemState(CListCtrl* list, int row, uint state, uint mask)
    {
        int result;
        int index;
        List<ListRow> rows;
        rows = WindowOf(list).Rows;
        result = row == -1 ? 1 : 0;
        for (index = 0; index < rows.Count; index = index + 1)
        {
            if (row == -1 || row == index)
            {
                rows[index].State = rows[index].State & ~mask | state & mask;
                result = 1;
            }
        }
        return result;
    }

    internal static unsafe int GetCheck(CCheckListBox* list, int row)
    {
        int result;
        result = WindowOf(list).Rows[row].Check;
        return result;
    }

    internal static unsafe void SetCheck(CCheckListBox* list, int row, int check)
    {
        WindowOf(list).Rows[row].Check = check;
    }
}
