/*
 * Writes Hello at (50,50) and World at (50,150) with tt before every test, then switches to ts.
 * The tests check text selection, changing, turning, moving, restyling and deleting. Write clicks
 * at the spot, fills the input box, then clicks 300 to the right, and afterwards the text must
 * appear in the container.
 */
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace BeldeMex.Tests
{
    public class TextTests : Window
    {
        public TextTests()
        {
            Form.RunLine("tt");
            Write(50, 50, "Hello");
            Write(50, 150, "World");
            Form.RunLine("ts");
        }

        void Write(float x, float y, string text)
        {
            Click(x, y);
            Form.TextInput.Text = text;
            Click(x + 300, y);
        }

        [Fact]
        public void WrittenTextsLandInTheDrawing()
        {
            Assert.Equal(new[] { "Hello", "World" }, Form.Container.Texts.ConvertAll(t => t.Text));
            Assert.Equal(new PointF(50, 150), Form.Container.Texts[1].At);
            Assert.False(Form.Texter.IsStart);
        }

        [Fact]
        public void ChangedTextStaysSelected()
        {
            // The first click on World under tc selects it and the second enters change mode. A
            // click away at (400,400) commits the new text, which must then be the only selected
            // text.
            Form.RunLine("tc");
            Click(55, 155);
            Click(55, 155);
            Assert.True(Form.Texter.IsInChange);
            Form.TextInput.Text = "Earth";
            Click(400, 400);
            Assert.Equal("Earth", Form.Container.Texts[1].Text);
            Assert.Equal(new[] { Form.Container.Texts[1] }, Form.Texter.UnitMembers);
        }

        [Fact]
        public void RotateMoveAndRestyleTheSelectedText()
        {
            // Under ts this click selects Hello, and every later step acts on it.
            Click(55, 55);
            Form.RunLine("tr");
            Drag(55, 55, 55, 120);
            Assert.NotEqual(0f, Form.Container.Texts[0].Angle);
            Form.RunLine("tq");
            PointF at = Form.Container.Texts[0].At;
            // Under tq a drag of (50,20) must move At by exactly that offset.
            Drag(55, 60, 105, 80);
            Assert.Equal(new PointF(at.X + 50, at.Y + 20), Form.Container.Texts[0].At);
            // The new style must reach only the selected Hello, while World stays black.
            Form.ChangeTextStyle(new Font(FontFamily.GenericSerif, 20), Color.Red);
            Assert.Equal(20, Form.Container.Texts[0].Font.Size);
            Assert.Equal(Color.Red, Form.Container.Texts[0].Color);
            Assert.Equal(Color.Black, Form.Container.Texts[1].Color);
        }

        [Fact]
        public void DeleteRenumbersSoTheOtherTextCanStillChange()
        {
            // Deleting Hello leaves World at index 0, and a tc change on it must still reach that
            // entry.
            Click(55, 55);
            Form.PressKey(Keys.Delete, true);
            Assert.Equal(new[] { "World" }, Form.Container.Texts.ConvertAll(t => t.Text));
            Form.RunLine("tc");
            Click(55, 155);
            Click(55, 155);
            Form.TextInput.Text = "Earth";
            Click(400, 400);
            Assert.Equal("Earth", Form.Container.Texts[0].Text);
        }

        [Fact]
        public void RefusedMoveLeavesNothingToWriteAgain()
        {
            // Under tq with no text at (400,400), these clicks must neither write a third text nor
            // leave the texter started.
            Form.RunLine("tq");
            Click(400, 400);
            Click(500, 500);
            Assert.Equal(2, Form.Container.Texts.Count);
            Assert.False(Form.Texter.IsStart);
        }
    }
}
