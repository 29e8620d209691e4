// Stand-in for MFC's CArchive (over an in-memory stream), CArray::SetSize, CMap::operator[], the runtime
// classes of CDialog and CPropertyPage and MFC's exceptions; STL's vector growth; boost's shared count.
using System;
using System.IO;
using System.Runtime.InteropServices;

internal sealed class CArchiveException : Exception
{
    internal readonly int m_cause;

    internal CArchiveException(int cause) : base("archive exception, cause " + cause)
    {
        m_cause = cause;
    }
}

internal sealed class CInvalidArgException : ArgumentException
{
}

internal partial class Module1
{
    private static unsafe CRuntimeClass* DialogRuntimeClass;
    private static unsafe CRuntimeClass* PropertyPageRuntimeClass;

    // CArchive(pFile, nMode) over a stream; mode 0 stores, 1 loads.
    internal static unsafe void InitArchive(CArchive* archive, int mode, Stream stream)
    {
        *(int*)((int)archive + 24) = mode;
        *(int*)((int)archive + 28) = (int)GCHandle.ToIntPtr(GCHandle.Alloc(stream));
    }

    internal static unsafe Stream ArchiveStream(CArchive* archive)
    {
        Stream result;
        result = (Stream)GCHandle.FromIntPtr((IntPtr)(*(int*)((int)archive + 28))).Target;
        return result;
    }

    internal static unsafe void ArchiveWrite(CArchive* archive, void* data, uint count)
    {
        new UnmanagedMemoryStream((byte*)data, count).CopyTo(ArchiveStream(archive));
    }

    internal static unsafe uint ArchiveRead(CArchive* archive, void* data, uint count)
    {
        uint result;
        byte[] bytes;
        bytes = new byte[count];
        result = (uint)ArchiveStream(archive).Read(bytes, 0, (int)count);
        Marshal.Copy(bytes, 0, (IntPtr)data, (int)result);
        return result;
    }

    internal static unsafe void ArchiveWriteCount(CArchive* archive, uint count)
    {
        ushort word;
        // A count below 0xFFFF is one word; a larger one is the word 0xFFFF and then a double word.
        word = count < 65535 ? (ushort)count : (ushort)65535;
        ArchiveWrite(archive, &word, 2);
        if (word == 65535)
        {
            ArchiveWrite(archive, &count, 4);
        }
    }

    internal static unsafe uint ArchiveReadCount(CArchive* archive)
    {
        uint result;
        ushort word;
        result = 0;
        if (ArchiveRead(archive, &word, 2) != 2 || word == 65535 && ArchiveRead(archive, &result, 4) != 4)
        {
            AfxThrowArchiveException(3, 0);
        }
        if (word != 65535)
        {
            result = word;
        }
        return result;
    }

    internal static void AfxThrowInvalidArgException()
    {
        throw new CInvalidArgException();
    }

    /// <summary>
    /// The archive name is ignored here, while MFC's CArchiveException also records the file name.
    /// </summary>
    internal static void AfxThrowArchiveException(int cause, int archiveName)
    {
        throw new CArchiveException(cause);
    }

    // CArray::SetSize's memory: the buffer grows to newSize elements, keeping the old ones and zeroing the
    // new; removed elements are zeroed. Building and releasing what elements hold is the callers' part.
    internal static unsafe void ResizeArray(int array, int newSize, int elementSize)
    {
        int data;
        int index;
        int size;
        size = *(int*)(array + 8);
        if (newSize > *(int*)(array + 12))
        {
            data = (int)@new((uint)(newSize * elementSize));
            Buffer.MemoryCopy((void*)*(int*)(array + 4), (void*)data, newSize * elementSize, size * elementSize);
            delete((void*)*(int*)(array + 4), 0);
            *(int*)(array + 4) = data;
            *(int*)(array + 12) = newSize;
        }
        for (index = newSize * elementSize; index < size * elementSize; index = index + 1)
        {
            *(byte*)(*(int*)(array + 4) + index) = 0;
        }
        *(int*)(array + 8) = newSize;
    }

    /// <summary>
    /// In all three overloads growBy is ignored: the buffer grows to exactly newSize and is kept at
    /// size zero, while MFC's SetSize grows by its grow-by step, frees the buffer at zero and
    /// throws on a negative size.
    /// </summary>
    internal static unsafe void SetSize(PageArray* array, int newSize, int growBy)
    {
        ResizeArray((int)array, newSize, 4);
    }

    internal static unsafe void SetSize(DeviceArray* array, int newSize, int growBy)
    {
        int index;
        int count;
        for (index = newSize; index < *(int*)((int)array + 8); index = index + 1)
        {
            count = *(int*)(*(int*)((int)array + 4) + index * 8 + 4);
            if (count != 0)
            {
                ReleaseSharedCount(count);
            }
        }
        ResizeArray((int)array, newSize, 8);
    }

    internal static unsafe void SetSize(StringArray* array, int newSize, int growBy)
    {
        int index;
        int size;
        size = *(int*)((int)array + 8);
        for (index = newSize; index < size; index = index + 1)
        {
            DestroyString((ATL.CStringW*)(*(int*)((int)array + 4) + index * 4));
        }
        ResizeArray((int)array, newSize, 4);
        for (index = size; index < newSize; index = index + 1)
        {
            InitString((ATL.CSimpleStringT*)(*(int*)((int)array + 4) + index * 4));
        }
    }

    /// <summary>
    /// One list searched in order stands in for CMap's hash table, and the element count is not
    /// raised for a new key as CMap's is.
    /// </summary>
    internal static unsafe bool* GetMapValue(UIntToBoolMap* map, uint key)
    {
        bool* result;
        int node;
        // Nodes: +0 next, +4 key, +8 value; a missing key gets a new node, its value false.
        node = *(int*)((int)map + 4);
        while (node != 0 && *(uint*)(node + 4) != key)
        {
            node = *(int*)node;
        }
        if (node == 0)
        {
            node = (int)@new(12);
            *(int*)node = *(int*)((int)map + 4);
            *(uint*)(node + 4) = key;
            *(int*)((int)map + 4) = node;
        }
        result = (bool*)(node + 8);
        return result;
    }

    /// <summary>
    /// Unlike std::vector, the old updaters are not destroyed before their storage is freed, and
    /// FreeUpdaters likewise frees the storage without destroying the elements.
    /// </summary>
    internal static unsafe void GrowUpdaters(std.UpdaterVector* vector, uint count)
    {
        int first;
        int size;
        int capacity;
        int storage;
        int index;
        // The storage grows by half, at least by count elements, and the updaters are copied across.
        first = *(int*)vector;
        size = (*(int*)((int)vector + 4) - first) / 16;
        capacity = (*(int*)((int)vector + 8) - first) / 16;
        capacity = Math.Max(capacity + capacity / 2, size + (int)count);
        storage = (int)@new((uint)(capacity * 16));
        for (index = 0; index < size; index = index + 1)
        {
            CopyUpdater((CPluginStateUpdater*)(storage + index * 16), (CPluginStateUpdater*)(first + index * 16));
        }
        delete((void*)first, 0);
        *(int*)vector = storage;
        *(int*)((int)vector + 4) = storage + size * 16;
        *(int*)((int)vector + 8) = storage + capacity * 16;
    }

    internal static unsafe void FreeUpdaters(std.UpdaterVector* vector)
    {
        delete((void*)*(int*)vector, 0);
        *(int*)vector = 0;
        *(int*)((int)vector + 4) = 0;
        *(int*)((int)vector + 8) = 0;
    }

    internal static unsafe void ReleaseSharedCount(int block)
    {
        // The last owner disposes the object through the block's table; the block goes with the last
        // weak count, which the owners together hold one of.
        *(int*)(block + 4) = *(int*)(block + 4) - 1;
        if (*(int*)(block + 4) == 0)
        {
            ((delegate*<void*, void>)*(IntPtr*)*(int*)block)((void*)block);
            *(int*)(block + 8) = *(int*)(block + 8) - 1;
            if (*(int*)(block + 8) == 0)
            {
                delete((void*)block, 16);
            }
        }
    }

    // A runtime class: +0 the class name (ANSI), +8 schema, +16 the base class; object sizes are not kept.
    internal static unsafe CRuntimeClass* NewRuntimeClass(string name, CRuntimeClass* baseClass)
    {
        CRuntimeClass* result;
        int index;
        byte* text;
        text = (byte*)@new((uint)name.Length + 1);
        for (index = 0; index < name.Length; index = index + 1)
        {
            text[index] = (byte)name[index];
        }
        result = (CRuntimeClass*)@new((uint)sizeof(CRuntimeClass));
        *(int*)result = (int)text;
        *(int*)((int)result + 8) = 65535;
        *(int*)((int)result + 16) = (int)baseClass;
        return result;
    }

    internal static unsafe CRuntimeClass* GetDialogClass()
    {
        CRuntimeClass* result;
        if (DialogRuntimeClass == null)
        {
            DialogRuntimeClass = NewRuntimeClass("CDialog", NewRuntimeClass("CWnd", NewRuntimeClass("CCmdTarget", NewRuntimeClass("CObject", null))));
        }
        result = DialogRuntimeClass;
        return result;
    }

    internal static unsafe CRuntimeClass* GetPropertyPageClass()
    {
        CRuntimeClass* result;
        if (PropertyPageRuntimeClass == null)
        {
            PropertyPageRuntimeClass = NewRuntimeClass("CPropertyPage", GetDialogClass());
        }
        result = PropertyPageRuntimeClass;
        return result;
    }

    internal static unsafe void DestroyBrowseFolderDlg(CBrowseFolderDlg* dialog)
    {
        DestroyString((ATL.CStringW*)dialog);
    }
}
