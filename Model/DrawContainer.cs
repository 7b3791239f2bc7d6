/*
 * Holds the three lists of drawable members (text, region and path) for one drawing, each created
 * empty by the constructor. The getters hand out the live list without locking, so callers add and
 * remove items on the shared instance. The setters swap in a new list while holding a lock on the
 * list being replaced.
 */
using System;
using System.Collections.Generic;

namespace BeldeMex.Model
{
    [Serializable]
	public class DrawContainer
	{
        public DrawContainer() 
        {
            this._Texts = new List<TextMember>();
            this._Regions = new List<RegionMember>();
            this._Paths = new List<PathMember>();
        }
        private List<TextMember> _Texts;
        private List<RegionMember> _Regions;
        private List<PathMember> _Paths;
           
        public List<TextMember> Texts
        {
            get
            {
                return _Texts;
            }
            set
            {
                // Locking needs a non-null current list; the constructor supplies one, but once
                // Texts has been set to null, a later assignment throws ArgumentNullException.
                lock (this._Texts)
                {
                    this._Texts = value;
                }
            }
        }

        public List<RegionMember> Regions
        {
            get
            {
                return _Regions;
            }
            set
            {
                lock (this._Regions)
                {
                    this._Regions = value;
                }
            }
        }

        public List<PathMember> Paths
        {
            get
            {
                return _Paths;
            }
            set
            {
                // Unlike Texts and Regions, a null current list skips the lock here, so Paths can
                // be reassigned after being set to null.
                if (this._Paths != null)
                {
                    lock (this._Paths)
                    {
                        this._Paths = value;
                    }
                }
                else
                {
                    this._Paths = value;
                }
            }
        }
	}
}
