/*
 * DrawSavePoint does nothing itself; any effect of calling it comes from the CallTrace attribute.
 */
using System;

using BeldeMex.Record;

namespace BeldeMex.Drawing
{
    [CallTrace]
    internal class ShapeMonitorInternal:ContextBoundObject
    {
        internal void DrawSavePoint(string operation)
        { 

        }
    }
}
