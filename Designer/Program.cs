/*
 * Starts the designer with visual styles and a MainForm message loop, and opens internal members
 * to the test assembly.
 */
using System;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("BeldeMex.Tests")]

namespace BeldeMex.Designer
{
    /// <summary>
    /// 程序入口
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm());
        }
    }
}
