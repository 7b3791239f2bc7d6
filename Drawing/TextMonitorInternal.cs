using System;

using BeldeMex.Record;

namespace BeldeMex.Drawing
{
    /// <summary>
    /// The tracing attribute intercepts the calls. The empty body only marks a save point for text
    /// operations.
    /// </summary>
    [CallTrace]
    internal class TextMonitorInternal : ContextBoundObject
    {
        internal void TextSavePoint(string operation)
        {

        }
    }
}
