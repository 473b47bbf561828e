/*
 * Gives controllers one error event for message strings; a report made with no subscriber does
 * nothing.
 */
using System;

namespace Assembler.Controller
{
    public abstract class BaseController
    {
        public event Action<string> error;

        public void ReportError(string message)
        {
            if (error != null)
            {
                error.Invoke(message);
            }
        }
    }
}
