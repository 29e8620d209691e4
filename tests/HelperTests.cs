using System.IO;
using Xunit;

public unsafe class HelperTests
{
    /// <summary>
    /// Builds a 32-byte CArchive over the given bytes; mode 1 loads, as the stub layout's m_nMode
    /// says, and 0 stores.
    /// </summary>
    private static CArchive* Archive(int mode, byte[] bytes)
    {
        CArchive* archive = (CArchive*)Module1.@new(32);
        Module1.InitArchive(archive, mode, new MemoryStream(bytes));
        return archive;
    }

    /// <summary>
    /// Gives a fresh 4-byte CStringW holding value, for calls that take a string by pointer.
    /// </summary>
    private static ATL.CStringW* Text(string value)
    {
        ATL.CStringW* text = (ATL.CStringW*)Module1.@new(4);
        Module1.SetString(text, value);
        return text;
    }

    [Fact]
    public void ArraysStoreAndLoadBack()
    {
        MemoryStream stored = new MemoryStream();
        CArchive* storing = (CArchive*)Module1.@new(32);
        // The storing archive writes into stored, whose bytes later feed the loading archive.
        Module1.InitArchive(storing, 0, stored);
        PageArray* pages = (PageArray*)Module1.@new(20);
        // SetSize puts the element buffer at +4 and the count at +8; the next line marks the first
        // element so the round trip can be checked by value.
        Module1.SetSize(pages, 2, -1);
        *(int*)*(int*)((int)pages + 4) = 0x1234;
        DeviceArray* devices = (DeviceArray*)Module1.@new(20);
        Module1.SetSize(devices, 1, -1);
        *(int*)*(int*)((int)devices + 4) = 0x5678;
        // Pages are written before devices, so they must be read back in the same order.
        Module1.SerializeArray(pages, storing);
        Module1.SerializeArray(devices, storing);
        CArchive* loading = Archive(1, stored.ToArray());
        PageArray* loadedPages = (PageArray*)Module1.@new(20);
        DeviceArray* loadedDevices = (DeviceArray*)Module1.@new(20);
        Module1.SerializeArray(loadedPages, loading);
        Module1.SerializeArray(loadedDevices, loading);
        Assert.Equal(2, *(int*)((int)loadedPages + 8));
        Assert.Equal(0x1234, *(int*)*(int*)((int)loadedPages + 4));
        Assert.Equal(0x5678, *(int*)*(int*)((int)loadedDevices + 4));
        // Bytes that do not load as a page array raise CArchiveException, and a null element
        // buffer with a count of 1 raises CInvalidArgException.
        Assert.Throws<CArchiveException>(() => Module1.SerializeArray((PageArray*)Module1.@new(20), Archive(1, new byte[] { 2, 0, 1, 2, 3, 4 })));
        Assert.Throws<CInvalidArgException>(() => Module1.SerializeElements(storing, (int*)null, 1));
    }

    [Fact]
    public void SetAtGrowAndCompareElements()
    {
        StringArray* strings = (StringArray*)Module1.@new(20);
        // Setting index 2 of an empty array grows it to 2 + 1 = 3 elements, with empty strings
        // before it.
        Module1.SetAtGrow(strings, 2, Text("two"));
        char** elements = (char**)*(int*)((int)strings + 4);
        Assert.Equal(3, *(int*)((int)strings + 8));
        Assert.Equal("", new string((char*)*(int*)elements));
        // Each element is a 4-byte string pointer, so element 2 sits at +8; CompareElements gives
        // 1 for equal text and 0 otherwise.
        Assert.Equal(1, Module1.CompareElements(Text("two"), (char**)((int)elements + 8)));
        Assert.Equal(0, Module1.CompareElements(Text("one"), (char**)((int)elements + 8)));
        Assert.Throws<CInvalidArgException>(() => Module1.SetAtGrow(strings, -1, Text("x")));
        Assert.Throws<CInvalidArgException>(() => Module1.CompareElements(null, elements));
    }

    [Fact]
    public void UpdatersArePushedCopiedAndFreed()
    {
        std.UpdaterVector* updaters = (std.UpdaterVector*)Module1.@new(12);
        // One 16-byte updater, the two longs 7 and 8.
        long* updater = stackalloc long[2] { 7, 8 };
        Module1.PushBackUpdater(updaters, (CPluginStateUpdater*)updater);
        // The second push passes the element already in the vector's own buffer; the result must
        // still hold 7, 8 twice.
        Module1.PushBackUpdater(updaters, (CPluginStateUpdater*)*(int*)updaters);
        std.UpdaterIterator* end = stackalloc std.UpdaterIterator[1];
        Module1.GetUpdatersEnd(updaters, end);
        long* first = (long*)*(int*)updaters;
        // Two 16-byte updaters put the end at first + 32.
        Assert.Equal(*(int*)updaters + 32, *(int*)end);
        Assert.Equal(new long[] { 7, 8, 7, 8 }, new[] { first[0], first[1], first[2], first[3] });
        Module1.DestroyUpdaters(updaters);
        Assert.Equal(0, *(int*)((int)updaters + 4));
        // Relies on the next 32-byte allocation returning the freed buffer, which shows
        // DestroyUpdaters released it.
        Assert.True(Module1.@new(32) == first);
    }

    [Fact]
    public void LastOwnerDisposesTheConverter()
    {
        int converter = (int)Module1.@new(4);
        // Control block as the layout gives it: dispose table, use count 2, weak count 1, then the
        // object.
        int block = (int)Module1.@new(16);
        *(int*)block = Module1.GetConverterCountedTable();
        *(int*)(block + 4) = 2;
        *(int*)(block + 8) = 1;
        *(int*)(block + 12) = converter;
        int* pointer = (int*)Module1.@new(8);
        pointer[0] = converter;
        pointer[1] = block;
        // The first release takes the use count from 2 to 1 and leaves the converter alone.
        Module1.ReleaseSharedPtr((boost.gj*)pointer);
        Assert.Equal(1, *(int*)(block + 4));
        Module1.ReleaseSharedPtr((boost.gj*)pointer);
        // The second release reaches 0 and disposes the converter, so its 4 bytes come back on the
        // next allocation.
        Assert.True((int)Module1.@new(4) == converter);
        pointer[1] = 0;
        // With no control block the release touches nothing.
        Module1.ReleaseSharedPtr((boost.gl*)pointer);
        Assert.True(Module1.GetDeleter((boost.detail.ConverterControlBlock*)block, null) == null && Module1.GetUntypedDeleter((boost.detail.ConverterControlBlock*)block) == null);
    }

    [Fact]
    public void BitmapsLoadOnlyFromAResourceModule()
    {
        CBitmap* bitmap = (CBitmap*)Module1.@new(8);
        Assert.Equal(0, Module1.LoadBitmapResource(bitmap, 4000));
        // Only 3501 loads; the bitmap's handle at +4 is then set.
        Assert.Equal(1, Module1.LoadBitmapResource(bitmap, 3501));
        Assert.NotEqual(0, *(int*)((int)bitmap + 4));
    }

    [Fact]
    public void HandlesKeepTheOptionsDialog()
    {
        RecordingDialog dialog = new RecordingDialog();
        OptionsDialogRoot* holder = Module1.AllocHandle((OptionsDialogRoot*)Module1.@new(4));
        Assert.Null(Module1.GetOptionsDialog(holder));
        Module1.SetOptionsDialog(holder, dialog);
        Assert.Same(dialog, Module1.GetOptionsDialogTarget(holder));
        Module1.FreeHandle(holder);
        Assert.Equal(0, *(int*)holder);
        // 29 bytes so the flag byte at +28 fits.
        COptionsDlg* options = (COptionsDlg*)Module1.@new(29);
        *(byte*)((int)options + 28) = 1;
        Assert.True(Module1.IsOptionsDlgFlagSet(options));
        Module1.FreeModuleHolder();
        Assert.Equal(0, *(int*)Module1.ModuleHolder);
        // Re-allocates the shared module holder so the tests that run after still find it.
        Module1.AllocHandle(Module1.ModuleHolder);
    }
}
