/*
 * Disposable byte access by index, which reads through out and updates through ref.
 */
using System;

interface IByteAccessor : IDisposable {
    void ReadByte(int index, out byte value);

    void UpdateByte(int index, ref byte value);
}
