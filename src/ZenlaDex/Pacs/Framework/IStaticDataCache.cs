/*
 * Static data keyed by StaticDataTypes. The generic GetData takes a whenStale factory, and
 * DataUpdated hands in new data.
 */
using ZenlaDex.Client.Core.Data;
using System;

namespace ZenlaDex.Pacs.Framework
{
	public interface IStaticDataCache
	{
        T GetData<T>(StaticDataTypes type, Func<T> whenStale) where T : class;

        Object GetData(StaticDataTypes type);

        void DataUpdated(StaticDataTypes type, object data);
    }
}
