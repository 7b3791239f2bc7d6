/*
 * Holds four settable values, an operation type and three integer counts, with no checks and
 * nothing derived from them.
 */
namespace BeldeMex.Drawing.Operation
{
    public class DrawEventArgs
    {
        /// <summary>
        /// Each property is a bare get/set over its own field, so any integer is accepted,
        /// including a negative one.
        /// </summary>
        private OperationType _operation;
        public OperationType Operation
        {
            get { return _operation; }
            set { _operation = value; }
        }
        private int _stepNum;
        public int StepNum{
            get { return _stepNum; }
            set { _stepNum = value; }
            }
        private int _returnNum;
        public int ReturnNum
        {
            get { return _returnNum; }
            set { _returnNum = value; }
        }
        private int _announceNum;
        public int AnnounceNum
        {
            get { return _announceNum; }
            set { _announceNum = value; }
        }
    }
}
