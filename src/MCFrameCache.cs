/*
 * Per-frame cache entry holding a frame's index, its thumbnail bytes, and a flag that says whether
 * those bytes have been loaded from storage.
 */
namespace JalnoRio.MemoCamCE
{
    class MCFrameCache
    {
        byte[] thumbnailData;
        uint frameIndex;
        bool containThumbnail;

        #region Constructors
        public MCFrameCache()
        {
            // Starts with an 8192-byte buffer and the flag cleared; ThumbnailsCache swaps in the
            // bytes it reads and then sets the flag.
            thumbnailData = new byte[8192];
            ContainThumbnail = false;
        }
        #endregion





        #region Properties
        public bool ContainThumbnail
        {
            get
            {
                return containThumbnail;
            }
            set
            {
                containThumbnail = value;
            }
        }
        public uint FrameIndex
        {
            get
            {
                return frameIndex;
            }
            set
            {
                frameIndex = value;
            }
        }
        public byte[] ThumbnailData
        {
            get
            {
                return thumbnailData;
            }
            set
            {
                thumbnailData = value;
            }
        }
        #endregion

    }
}
