/*
 * One step in the drawing history. Data holds a ContainerSmartOper.Copy snapshot and Setting a
 * cloned PaintSetting. Key is what RunTo searches for, MethodName and Comment are display labels,
 * and Status marks whether the step lies after the current one. The class only stores values and
 * checks nothing.
 */
using BeldeMex.Model;

namespace BeldeMex.Record
{
    public class RecordItem
    {
        #region members
        /// <summary>
        /// Holds the object[] { paths, regions, texts } shape that ContainerSmartOper.Recover
        /// expects.
        /// </summary>
        private object _data;
        private string _methodName;
        private string _comment;
        /// <summary>
        /// Built from DateTime ticks plus a suffix; RunTo takes the first entry whose key matches.
        /// </summary>
        private string _key;
        private PaintSetting _setting;
        /// <summary>
        /// Set by RunTo: Cover for steps after the current one, UnCover otherwise.
        /// </summary>
        private RecordStatus _status; 
        #endregion
        #region properties

        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public object Data
        {
            get
            {
                return _data;
            }
            set
            {
                _data = value;
            }
        }

        public string MethodName
        {
            get
            {
                return _methodName;
            }
            set
            {
                _methodName = value;
            }
        }

        public string Comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
            }
        }

        public RecordStatus Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
            }
        }

        public BeldeMex.Model.PaintSetting Setting
        {
            get
            {
                return _setting;
            }
            set
            {
                _setting = value;
            }
        } 
        #endregion
    }
}
