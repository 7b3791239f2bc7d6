/*
 * Checks that start-up registers each listed command key and that lp works whether it is run
 * through the factory or from the command line: two clicks leave one path from the first point to
 * the second. It also checks that an unknown key and a cancelled preview leave nothing behind.
 */
using System.Drawing;
using BeldeMex.Message;
using Xunit;

namespace BeldeMex.Tests
{
    public class StartTests : Window
    {
        [Fact]
        public void LoadRegistersEveryPartsCommandsAndLpStartsALine()
        {
            foreach (string key in new[] { "lp", "ss", "tt", "ff", "u0" })
            {
                Assert.Contains(CommandBank.GetSimlarCommands(key), c => c.CommandKey == key);
            }
            // Running lp through the factory, without RunLine, must still set isStart.
            CommandFactory.GetInstance(CommandMember.MainForm).Excute(CommandBank.GetExactCommand("lp", "PointToPoint"));
            Assert.True(Form.Guide.isStart);
        }

        [Fact]
        public void LpAndTwoClicksLeaveOneLine()
        {
            Form.RunLine("lp");
            Click(10, 20);
            Click(110, 70);
            Assert.Single(Form.Container.Paths);
            PointF[] points = Form.Container.Paths[0].Path.PathPoints;
            Assert.Equal(new PointF(10, 20), points[0]);
            Assert.Equal(new PointF(110, 70), points[points.Length - 1]);
            Assert.False(Form.Guide.isStart);
        }

        [Fact]
        public void EscapeRemovesThePreviewAndUnknownKeysStartNothing()
        {
            // zz matches no registered command, so no drawing may start.
            Form.RunLine("zz");
            Assert.False(Form.Guide.isStart);
            Form.RunLine("lp");
            Click(10, 20);
            // After one click only a preview exists, and CancelDraw must leave no path.
            Form.CancelDraw();
            Assert.Empty(Form.Container.Paths);
        }
    }
}
