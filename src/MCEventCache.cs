/*
 * Cached copy of one recorded event: a list of per-frame thumbnail entries plus the event's index,
 * its byte offset in the storage file and its frame count, which ThumbnailsCache uses to find and
 * read the event's frames.
 */
using System;
using System.Collections.Generic;

namespace JalnoRio.MemoCamCE
{
    class MCEventCache : List<MCFrameCache>
    {
        long eventIndex;
        long offset;
        UInt16 framesNumber;

        #region Properties
        
        public long Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }
        public long Index
        {
            get
            {
                return eventIndex;
            }
            set
            {
                eventIndex = value;
            }
        }
        public UInt16 FramesNumber
        {
            get
            {
                return framesNumber;
            }
            set
            {
                framesNumber = value;
            }
        }

        #endregion
    }
}
