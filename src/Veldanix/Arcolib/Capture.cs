using System;
using System.Runtime.InteropServices;

namespace Veldanix.Arcolib
{
    
    public class Capture
    {
        /// <summary>
        /// This base only sets it to zero; derived types assign it.
        /// </summary>
        internal System.IntPtr _nativePtr; //!< Pointer to a native capture object.
		protected System.IntPtr _framePixelsPtr; //!< Pointer to a buffer containing RGBA8888 pixels.	
		protected System.Byte[] _framePixels; //!< Array of managed frame pixels data.
		protected int _allocatedBytesCount; //!< Number of bytes allocated from frame pixels pointer.	

        protected Capture() {
            _nativePtr          = IntPtr.Zero;
            _framePixelsPtr     = IntPtr.Zero;
            _allocatedBytesCount= 0;
            _framePixels        = null;
        }
        
        /// <summary>
        /// Both the native block and the managed array are reallocated only when none exists or the
        /// size changes; same-size frames reuse them. The old native block is freed first. The size
        /// is stored as int, so counts above int.MaxValue wrap negative.
        /// </summary>
        protected void AllocateFramePixelsWhenNeeded(System.UInt32 bytesCount) {
            if (_framePixelsPtr == IntPtr.Zero || _allocatedBytesCount != bytesCount) {
                if (_framePixelsPtr != IntPtr.Zero)
                    Marshal.FreeHGlobal(_framePixelsPtr);
                _allocatedBytesCount= (int)bytesCount;
                _framePixelsPtr     = Marshal.AllocHGlobal(_allocatedBytesCount);
                _framePixels        = new Byte[_allocatedBytesCount];
            }
        }
    }
}
