// Stand-in for ATL's CStringW, the Win32 resource loader (string table, bitmaps) and CGdiObject::Attach.
// The resources come from the program's resource script, src/OptionsDialog.rc, embedded in the assembly.
using System;
using System.IO;

internal partial class Module1
{
    // The resource script, one statement a line, split into words.
    internal static readonly string[][] ResourceScript = ReadResourceScript();

    private static string[][] ReadResourceScript()
    {
        string[][] result;
        string[] lines;
        int index;
        using (StreamReader reader = new StreamReader(typeof(Module1).Assembly.GetManifestResourceStream("OptionsDialog.rc")))
        {
            lines = reader.ReadToEnd().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }
        result = new string[lines.Length][];
        for (index = 0; index < lines.Length; index = index + 1)
        {
            result[index] = lines[index].Trim().Split(' ');
        }
        return result;
    }

    // The statement of the given kind (DIALOG, STRING, BITMAP) and name, or null.
    internal static string[] FindResource(string kind, string name)
    {
        string[] result;
        result = Array.Find(ResourceScript, words => words.Length > 1 && words[0] == kind && words[1] == name);
        return result;
    }

    internal static unsafe void InitString(ATL.CSimpleStringT* text)
    {
        // An empty string has a buffer too, holding only the terminating NUL.
        *(int*)text = (int)@new(2);
    }

    internal static unsafe void DestroyString(ATL.CStringW* text)
    {
        delete((void*)*(int*)text, 0);
        *(int*)text = 0;
    }

    internal static unsafe ATL.CStringW* AssignString(ATL.CStringW* text, ATL.CStringW* source)
    {
        ATL.CStringW* result;
        if (text != source)
        {
            SetString(text, new string(GetString((ATL.CSimpleStringT*)source)));
        }
        result = text;
        return result;
    }

    internal static unsafe char* GetString(ATL.CSimpleStringT* text)
    {
        char* result;
        result = (char*)*(int*)text;
        return result;
    }

    internal static unsafe int CompareString(ATL.CStringW* text, char* other)
    {
        int result;
        result = Math.Sign(string.CompareOrdinal(new string(GetString((ATL.CSimpleStringT*)text)), new string(other)));
        return result;
    }

    internal static unsafe int LoadString(ATL.CStringW* text, uint id)
    {
        int result;
        string[] words;
        words = FindResource("STRING", id.ToString());
        result = 0;
        if (words != null)
        {
            SetString(text, string.Join(" ", words, 2, words.Length - 2));
            result = 1;
        }
        return result;
    }

    // CString's assignment from a string: a new buffer, the old one given back.
    internal static unsafe void SetString(ATL.CStringW* text, string value)
    {
        char* buffer;
        int index;
        buffer = (char*)@new((uint)(value.Length * 2 + 2));
        for (index = 0; index < value.Length; index = index + 1)
        {
            buffer[index] = value[index];
        }
        delete((void*)*(int*)text, 0);
        *(int*)text = (int)buffer;
    }

    internal static unsafe void* AfxFindResourceHandle(ushort id, int type)
    {
        void* result;
        // The resource script is the one loaded resource module, handle 1; type 2 is RT_BITMAP.
        result = null;
        if (type == 2 && FindResource("BITMAP", id.ToString()) != null)
        {
            result = (void*)1;
        }
        return result;
    }

    internal static unsafe void* LoadBitmapW(void* module, ushort id)
    {
        void* result;
        // A bitmap is a blank placeholder block; nothing here draws it.
        result = null;
        if (module != null && FindResource("BITMAP", id.ToString()) != null)
        {
            result = @new(4);
        }
        return result;
    }

    internal static unsafe int AttachGdiObject(CGdiObject* gdiObject, void* handle)
    {
        int result;
        result = 0;
        if (handle != null)
        {
            *(int*)((int)gdiObject + 4) = (int)handle;
            result = 1;
        }
        return result;
    }
}
