using System;
using System.Runtime.InteropServices;

namespace jPicoFishfinder1._0
{
    /// <summary>
    /// Pins an array so that the driver can write into it after SetDataBuffer has returned.
    /// </summary>
    public class PinnedArray<T> : IDisposable
    {
        private GCHandle _pinnedHandle;

        public PinnedArray(T[] array)
        {
            _pinnedHandle = GCHandle.Alloc(array, GCHandleType.Pinned);
        }

        public T[] Target
        {
            get { return (T[])_pinnedHandle.Target; }
        }

        public void Dispose()
        {
            if (_pinnedHandle.IsAllocated)
                _pinnedHandle.Free();
        }
    }
}
