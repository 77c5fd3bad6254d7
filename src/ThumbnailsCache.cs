/*
 * Keeps thumbnails of recorded events from one storage file in memory, keyed by each event's byte
 * offset. Add registers an event and its frame indices without reading any image data.
 * ReadThumbnailData later looks the event up, and when the requested frame has no thumbnail yet,
 * UpdateCache reads all of that event's frames from the file in one pass.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace JalnoRio.MemoCamCE
{
    class ThumbnailsCache : List<MCEventCache>
    {
        /// <summary>
        /// Frame data starts one block past the event offset, and each frame record ends on a block
        /// boundary.
        /// </summary>
        const int blockSize = 512;
        string memoryCardPath = "";

        #region Constructors
        public ThumbnailsCache(string storage)
        {
            memoryCardPath = storage;
        }
        #endregion

        #region Public Methods
        public bool Add(MCEvent mcEvent)
        {
            // An event whose offset is already cached is skipped and still reported as added, so
            // repeated calls create no duplicates.
            if (ContainsEvent(mcEvent.Offset))
            {
                return true;
            }

            MCEventCache itemEventCache = new MCEventCache();

            itemEventCache.Index = mcEvent.Index;
            itemEventCache.Offset = mcEvent.Offset;
            itemEventCache.FramesNumber = mcEvent.FramesNumber;
            
            foreach(MCFrame frame in mcEvent)
            {
                MCFrameCache mcFrameCache = new MCFrameCache();

                mcFrameCache.FrameIndex = frame.Index;
                itemEventCache.Add(mcFrameCache);
            }
            
            base.Add(itemEventCache);

            return true;
        }
        /// <summary>
        /// frameIndex is a position in the cached frame list, not a FrameIndex value, and a
        /// position outside the list makes the List indexer throw. If reading stops before this
        /// frame, the returned array is still the 8192-byte buffer from MCFrameCache.
        /// </summary>
        public bool ReadThumbnailData(MCEvent mcEvent, int frameIndex, ref byte[] thumbnailData)
        {
            MCEventCache mcEventCache = null;
            
            //find for event in cache
            mcEventCache = FindEvent(mcEvent.Offset);
            if (mcEventCache == null)
            {
                return false;
            }

            if (!mcEventCache[frameIndex].ContainThumbnail)
            {
                UpdateCache(memoryCardPath, mcEventCache);
            }
            thumbnailData = mcEventCache[frameIndex].ThumbnailData;
            return true;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Each frame record is a 44-byte big-endian header (four CC, version, header length, image
        /// length, image four CC, timestamp, 20 reserved bytes). It is followed by the thumbnail,
        /// then padding up to the header-length value, then a skip to the next 512-byte boundary.
        /// Frames read before a stop keep their data.
        /// </summary>
        private bool UpdateCache(string memoryCardPath, MCEventCache mcEventCache)
        {
            FileStream fileStream = new FileStream(memoryCardPath, FileMode.Open, FileAccess.Read);
            BinaryReader binaryReader = new BinaryReader(fileStream);
            UInt32 frameHeaderLength, thumbnailDataLength;
            byte[] data = new byte[4];
            uint imageFourCC;
            byte[] zeros;
            bool bRet = false;

            //seek to event
            fileStream.Seek(mcEventCache.Offset + blockSize, SeekOrigin.Begin);

            for (int i = 0; i < mcEventCache.FramesNumber; i++)
            {
                //four cc
                data = binaryReader.ReadBytes(4);
                MCConverter.BigEndianSwapBytes(data);
                
                //eBCam version
                data = binaryReader.ReadBytes(4);

                //frame header length
                data = binaryReader.ReadBytes(4);
                frameHeaderLength = MCConverter.BigEndianSwapBytes(data);

                //image data length
                data = binaryReader.ReadBytes(4);
                thumbnailDataLength = MCConverter.BigEndianSwapBytes(data);

                //image four CC
                data = binaryReader.ReadBytes(4);
                imageFourCC = MCConverter.BigEndianSwapBytes(data);
                // An image four CC other than DCAM ends the pass, and the remaining frames stay
                // unloaded.
                if (imageFourCC != MCConverter.FourCC(Convert.ToByte('D'), Convert.ToByte('C'), Convert.ToByte('A'), Convert.ToByte('M')))
                {
                    binaryReader.Close();
                    fileStream.Close();
                    return bRet;
                }

                //timestamp
                data = binaryReader.ReadBytes(4);

                //reserved
                zeros = binaryReader.ReadBytes(20);

                // Bounds the lengths before the int casts and reads below. The thumbnail must fit
                // within the header-length value and within the bytes left in the file.
                if (frameHeaderLength > int.MaxValue ||
                    thumbnailDataLength > frameHeaderLength ||
                    thumbnailDataLength > fileStream.Length - fileStream.Position)
                {
                    binaryReader.Close();
                    fileStream.Close();
                    return bRet;
                }

                mcEventCache[i].ThumbnailData = binaryReader.ReadBytes((int)thumbnailDataLength);
                mcEventCache[i].ContainThumbnail = true;

                //padding data
                long paddingLength = Math.Min((long)frameHeaderLength - (long)thumbnailDataLength, fileStream.Length - fileStream.Position);
                zeros = binaryReader.ReadBytes((int)paddingLength);

                //update file offset
                if ((fileStream.Position % blockSize) != 0)
                {
                    fileStream.Seek(blockSize - (fileStream.Position % blockSize), SeekOrigin.Current);
                }
            }

            binaryReader.Close();
            fileStream.Close();

            return bRet;
        }
        /// <summary>
        /// Linear scan that returns the first cached event with this offset, or null if none
        /// matches.
        /// </summary>
        MCEventCache FindEvent(Int64 offset)
        {
            foreach (MCEventCache mcEvent in this)
            {
                if (offset == mcEvent.Offset)
                {
                    return mcEvent;
                }
            }
            return null;
        }
        bool ContainsEvent(Int64 offset)
        {
            foreach (MCEventCache mcEvent in this)
            {
                if (offset == mcEvent.Offset)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
