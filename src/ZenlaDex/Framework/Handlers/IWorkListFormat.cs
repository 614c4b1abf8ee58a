/*
 * Turns raw data into a formatted object and reports an associated Type.
 */
using System;

namespace ZenlaDex.Framework.Handlers
{
    public interface IWorkListFormat
    {
        Type Type { get; }
        object Format(object rawData);
    }
}
