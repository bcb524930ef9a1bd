/*
 * Wraps a native stream handle by exposing NativeStream's protected constructor.
 */
using System;

namespace CbfsMemDrive
{
internal sealed class CbfsStream : NativeStream {
  internal CbfsStream(IntPtr c) : base(c) {
  }
}
}
