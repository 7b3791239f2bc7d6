/*
 * RegionSavePoint does nothing itself; any effect of calling it comes from the CallTrace
 * attribute.
 */
using System;

using BeldeMex.Record;

namespace BeldeMex.Drawing
{
    [CallTrace]
    internal class FillMonitorInternal : ContextBoundObject
    {
        internal void RegionSavePoint(string operation)
        {

        }
    }
}
