using System.IO;
using System.Windows.Forms;
using System.Drawing;
namespace JalnoRio.MemoCamCE
{
	#region VideoPlayer Enumerations
	public enum PlayDirection
	{
		Forward	=  1,
		/// <summary>
		/// Plays frames in decreasing index order.
		/// </summary>
		Backword = 2,
	}
	/// <summary>
	/// Selects between a full frame bitmap and its thumbnail.
	/// </summary>
	public enum MCImageType
	{
		Bitmap =  1,
		Thumbnail =  2
	}
    public struct FrameData
    {
        #region Attributes
        /// <summary>
        /// Index of the recorded event in the list built by GetList.
        /// </summary>
        int eventIndex;
        /// <summary>
        /// Position of the frame within that event, 0 being the first.
        /// </summary>
        int frameIndex;
        bool noVideoSignal;       
        #endregion
        #region Methods
        public int FrameIndex
        {
            set { frameIndex = value; }
            get { return frameIndex; }
        }
        public int EventIndex
        {
            set { eventIndex = value; }
            get { return eventIndex; }
        }
        public bool NoVideoSignal
        {
            set { noVideoSignal = value; }
            get { return noVideoSignal; }
        }
        #endregion        
    }

	#endregion

	/// <summary>
	/// Called when storage availability changes; bActive is true while the storage can be used.
	/// </summary>
	public delegate void StorageChanges (bool bActive);

	public enum EventListError
	{
		/// <summary>
		/// Zero means the list was built without error.
		/// </summary>
		ListOk = 0,
		storageNotAvailable = 1,
		IndexNotFound = 2
	}
	internal interface IMCEventSource
	{	
		/// <summary>
		/// shold be called each time, before any other method.
		/// </summary>
		/// <returns>true, if successful</returns>
		bool Open();
		/// <summary>
		/// should be called at the end, in order to free any resources
		/// </summary>
		/// <returns>true, if successful</returns>
		bool Close();
		/// <summary>
		/// build a full list of events
		/// </summary>
		bool GetList(MCEvents mcEvents);

		/// <summary>
		/// read a frame from file
		/// </summary>
		/// <param name="frameIndex">index of the frame (0 is the first)</param>
		/// <param name="imageMemoryStream">a memory component that reads can read from</param>
		/// <returns>true is operation was succesfull</returns>
		bool ReadFrameImage(MCEvent mcEvents, int frameIndex, ref MemoryStream imageMemoryStream);
		/// <summary>
		/// Reads the reduced-size image for the frame instead of the full bitmap; the stream is
		/// passed by ref so the source may replace it.
		/// </summary>
		bool ReadFrameThumbnail(MCEvent mcEvents, int frameIndex, ref MemoryStream thumbnailMemoryStream);
		/// <summary>
		/// Returns true when the thumbnail for this frame was stored in the cache.
		/// </summary>
		bool AddToThumbnailsCache(MCEvent mcEvent, int frameIndex);
		/// <summary>
		/// delete all saved events and images
		/// </summary>
		/// <returns>true is operation was succesfull</returns>
		bool DeleteAllImages();

		/// <returns>maximum number of events</returns>
		long GetEventsCapacity();

		/// <summary>
		/// auto detect folder 
		/// </summary>
        /// <returns>true if the storage is available</returns>
        bool DetectStorage(out string storage);
    }
}
