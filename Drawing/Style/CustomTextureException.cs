/*
 * Exception whose Message always returns a fixed text saying the chosen user-defined line type
 * does not exist.
 */
using System;
using System.Xml.Serialization;
using BeldeMex.Model;

namespace BeldeMex.Drawing.Style
{
    public class CustomTextureException : Exception
    {
        public override string Message
        {
            get
            {
                return "所选的用户自定义线型并不存在！";
            }
        }
    }
}
