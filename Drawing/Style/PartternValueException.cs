/*
 * Thrown by LineStyleManager.SetCustomLinePattern when an element lies outside 0 to 1; its Message
 * is fixed text.
 */
using System;
using BeldeMex.Model;
using System.Drawing.Drawing2D;

namespace BeldeMex.Drawing.Style
{
    public class PartternValueException : Exception
    {
        public override string Message
        {
            get
            {
                return "该设置的值不在0，1之间！";
            }
        }
    }  
}
