/*
 * Exception whose Message always says the file type is wrong and unopenable.
 */
using System;

namespace BeldeMex.IO
{
    public class FileTypeNotRightException : Exception 
    {
        public override string Message
        {
            get
            {
                return "文件类型不正确，无法打开！";
            }
        }
    }
}
