// Stand-in for the C runtime's heap (operator new and delete) and its exit list: every native object lives
// in one region mapped below 2 GiB, so the file's 32-bit pointer casts hold on a 64-bit Mono.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

internal partial class Module1
{
    private const int RegionStart = 0x10000000;
    private const int RegionSize = 0x4000000;
    // The next unused byte of the region, and the freed blocks of each size, reused first.
    private static int RegionNext;
    private static readonly Dictionary<int, Stack<int>> FreeBlocks = new Dictionary<int, Stack<int>>();

    [DllImport("libc")]
    private static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    internal static unsafe void* @new(uint size)
    {
        void* result;
        int blockSize;
        int block;
        int index;
        Stack<int> freed;
        if (RegionNext == 0)
        {
            // PROT_READ | PROT_WRITE; MAP_PRIVATE | MAP_ANONYMOUS | MAP_FIXED_NOREPLACE: the address or nothing.
            if (mmap((IntPtr)RegionStart, (UIntPtr)RegionSize, 3, 0x100022, -1, IntPtr.Zero) != (IntPtr)RegionStart)
            {
                throw new OutOfMemoryException("cannot map the native memory region at 0x10000000, below 2 GiB");
            }
            RegionNext = RegionStart;
        }
        // Each block starts with an eight-byte header holding its size, so delete needs no size.
        blockSize = (int)((size + 7) & ~7u) + 8;
        if (FreeBlocks.TryGetValue(blockSize, out freed) && freed.Count > 0)
        {
            block = freed.Pop();
        }
        else
        {
            if (RegionNext + blockSize > RegionStart + RegionSize)
            {
                throw new OutOfMemoryException("the native memory region is full");
            }
            block = RegionNext;
            RegionNext = RegionNext + blockSize;
        }
        *(int*)block = blockSize;
        for (index = 8; index < blockSize; index = index + 1)
        {
            *(byte*)(block + index) = 0;
        }
        result = (void*)(block + 8);
        return result;
    }

    internal static unsafe void delete(void* pointer, uint size)
    {
        int block;
        Stack<int> freed;
        if (pointer != null)
        {
            block = (int)pointer - 8;
            if (!FreeBlocks.TryGetValue(*(int*)block, out freed))
            {
                freed = new Stack<int>();
                FreeBlocks[*(int*)block] = freed;
            }
            freed.Push(block);
        }
    }

    internal static unsafe void _atexit_m(delegate*<void> function)
    {
        IntPtr address;
        address = (IntPtr)function;
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => ((delegate*<void>)address)();
    }
}
