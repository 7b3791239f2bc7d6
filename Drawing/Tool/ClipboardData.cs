/*
 * Defines a clipboard entry as a name, a type label string and an untyped payload, plus a
 * parameterless delegate for clipboard update notifications.
 */
#region
using System;
using System.Drawing.Drawing2D;
using BeldeMex.Mathematics;
using BeldeMex.Model;
using BeldeMex.Message;
using BeldeMex.Drawing.Operation;
using BeldeMex.Drawing.Style;
using BeldeMex.Drawing.Style.Filter;
using BeldeMex.Drawing.Tool;
#endregion

namespace BeldeMex.Drawing.Tool
{
    public struct ClipboardData
{
    public string Name;
    public object Data;
    public string Type;
}

    public delegate void ClipboardUpdateHandle();
}
