/*
 * Raised when a native PXF conversion call fails, carrying the status that call returned.
 */
using System;


namespace QUADATO.Harness.PlatformCore.Pxf
{
    internal class PXFException : Exception
    {
        public PXFStatus Status { get; private set; }
        public PXFException(string message, PXFStatus status) : base(message)
        {
            this.Status = status;
        }
    }
}
