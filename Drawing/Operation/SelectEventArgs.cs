/*
 * Carries the data of a selection event: which SelectOperation is under way and how many shapes
 * are selected, the count starting at zero. SelectGuideHandle is the delegate that receives it.
 */
namespace BeldeMex.Drawing.Operation
{

    public class SelectEventArgs
    {

        private SelectOperation _operation;
        /// <summary>
        /// 进行的操作
        /// </summary>
        public SelectOperation Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }


        private int _selectNum=0;
        /// <summary>
        /// 被选中的图形数
        /// </summary>
        public int SelectNum
        {
            get { return _selectNum; }
            set { _selectNum = value; }
        }

    }
}
