/*
 * Hands out loggers by building a new LoggerAdapter for the given type on every call, without
 * caching.
 */
using System;

namespace TorvoTor.Logging.NLog.Tracer.Adapters
{
    public static class LogManagerAdapter
    {
        public static LoggerAdapter GetLogger(Type type)
        {
            return new LoggerAdapter(type);
        }
    }
}
