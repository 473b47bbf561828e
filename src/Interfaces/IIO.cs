/*
 * Disposable interface writing integers to numbered ports and reading integers from them.
 */
using System;

namespace Assembler.Interfaces
{
    public interface IIO : IDisposable
    {
        void Output(int value, int port);
        int Input(int port);
    }
}
