/*
 * Bounded, ordered history of RecordItems. Once MaxLength is reached, AddRecord drops the item at
 * index 1, not index 0, so the first entry (the original snapshot) survives and the oldest later
 * step goes.
 */
using System;
using System.Collections.Generic;

namespace BeldeMex.Record
{
    public class RecordContext
    {
        #region properties
        private List<RecordItem> _Operation = new List<RecordItem>();
        /// <summary>
        /// Default cap of 100 entries.
        /// </summary>
        private int _maxLength = 100;
        #endregion
        #region method
        public List<RecordItem> Operation
        {
            get
            {
                return _Operation;
            }
            set
            {
                _Operation = value;
            }
        }

        public int MaxLength
        {
            get
            {
                return _maxLength;
            }
            set
            {
                // Zero or negative values are ignored and the old cap stays.
                if (value > 0)
                {
                    _maxLength = value;
                    if (_maxLength < _Operation.Count)
                    {
                        // Example: with 120 items, setting MaxLength to 100 removes 20 items at
                        // index 1, keeping item 0 and the newest 99.
                        for (int i = _Operation.Count - _maxLength; i > 0; i--)
                        {
                            _Operation.RemoveAt(1);
                        }
                    }
                }
            }
        }

        internal void AddRecord(RecordItem record)
        {
            if (_Operation.Count < _maxLength)
                _Operation.Add(record);
            else
            {
                // Example: at 100 items, the entry at index 1 is removed and the new one appended,
                // so Count stays 100.
                _Operation.RemoveAt(1);
                _Operation.Add(record);
            }
        }
        internal void RemoveRecord(RecordItem record)
        {
            _Operation.Remove(record);
        }
        internal void Clear()
        {
            _Operation.Clear();
        } 
        #endregion
    }
}
