/*
 * Flags that choose which layers of a drawing are printed, plus a print scale; a new instance
 * prints everything except assistant lines, reference paths and points.
 */
namespace BeldeMex.Model
{
    public class ImageDisplaySetting
    {
        public bool PrintOriginal = true;
        public bool PrintPath = true;
        public bool PrintRegion = true;
        public bool PrintText = true;
        public bool PrintStencil = true;
        public float PrintScale = 1f;
        public bool PrintAssistantLine;
        public bool PrintReferencePath;
        public bool PrintPoint;
        public bool PrintBackColor = true;
        /// <summary>
        /// Restores every flag to its initial default except PrintOriginal, and leaves PrintScale
        /// as it is, so a scale of 2 stays 2.
        /// </summary>
        public void ToOriginal()
        {
            this.PrintPath = true;
            this.PrintRegion = true;
            this.PrintText = true;
            this.PrintStencil = true;
            this.PrintAssistantLine = false;
            this.PrintReferencePath = false;
            this.PrintPoint = false;
            this.PrintBackColor = true;
        }
    }
}
