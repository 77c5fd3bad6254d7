/*
 * Holds the events read from the events file as a list, with a cursor of event index and frame
 * index over them. LoadList clears the list, creates a new file source and fills the list through
 * it. Every method that calls mcEventSource needs LoadList to have run first, because that is the
 * only place the field is set. Seek, SeekNext and SeekPrev move the cursor, the Current properties
 * read the event and frame it points at, and ReadFrameImage and ReadFrameThumbnail turn that frame
 * into a Bitmap through two reused memory streams.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// MCEvents class
	/// </summary>
	public class MCEvents : List<MCEvent>
	{
		private IMCEventSource mcEventSource;

		private FrameData currentFrame;
		private long eventsCapacity;
		private MemoryStream imageMemoryStream;
		private MemoryStream thumbnailMemoryStream;

		public MCEvents():base()
		{
			// Fixed 1 MiB buffer that cannot grow; the source refuses a frame larger than the room
			// left in it, and ReadFrameImage then returns a blank bitmap.
			imageMemoryStream = new MemoryStream(new byte[1024 * 1024]);
			thumbnailMemoryStream = new MemoryStream();
		}

		#region Public methods

		public bool DetectStorage()
		{
			// The found storage path is dropped; the call also resets the source's events file
			// path and returns true only if the events file exists there.
			string storage="";
			return mcEventSource.DetectStorage(out storage);
		}

		public EventListError LoadList()
		{
			// Invalidate list
			this.Clear();
			
			// A new source on each load, so its block offset starts at zero and nothing from an
			// earlier load remains.
			mcEventSource = new MCEventSourceFile();
			
			if(!mcEventSource.Open())
				return EventListError.storageNotAvailable;

			// Read before GetList finds the index, while the new source's block offset is still
			// zero, so this is the full length of the events file.
			eventsCapacity = mcEventSource.GetEventsCapacity();

			// Fails only when no index block is found, before any event is added, so the cleared
			// list stays empty.
			if(!mcEventSource.GetList(this))
			{
				mcEventSource.Close();
				return EventListError.IndexNotFound;
			}

			mcEventSource.Close();
			
			return EventListError.ListOk;
		}

		public bool Seek(FrameData frameData)
		{
			currentFrame.EventIndex = frameData.EventIndex;
			currentFrame.FrameIndex = frameData.FrameIndex;
			
			return true;
		}

		public FrameData GetCurrentFrame()
		{
			return currentFrame;
		}

		# endregion

		#region Properties

		public long FramesCount
		{
			get
			{
				long framesCount = 0;

				foreach(MCEvent mcEvent in this)
				{
					foreach(MCFrame mcFrame in mcEvent)
						framesCount++;
				}
				
				return framesCount;
			}
		}

		public long FramesSize
		{
			get
			{
				long totalFramesSize = 0;
				foreach(MCEvent mcEvent in this)
				{
					// Counts 512 bytes per event header on top of the frame sizes: two events with
					// frames of 1000 and 3000 bytes, then 2000 bytes, give 1024 + 6000 = 7024.
					totalFramesSize += 512; // Event header
					foreach(MCFrame mcFrame in mcEvent)
						totalFramesSize += mcFrame.Size;
				}
				
				return totalFramesSize;
			}
		}

		public long EventsCapacity
		{
			get{ return eventsCapacity; }
		}

		/// <summary>
		/// Every Current property indexes the list with the cursor, so it throws
		/// ArgumentOutOfRangeException when the list is empty or EventIndex is past its end.
		/// </summary>
		public DateTime CurrentFrameTimeStamp
		{
			get { return this[currentFrame.EventIndex][currentFrame. FrameIndex].StartTime; }
		}

		public DateTime CurrentEventTimeStamp
		{
			get { return this[currentFrame.EventIndex].StartTime; }
		}

		public string CurrentFrameSerialNumber
		{
			// Upper-case hex without padding: serial number 255 gives FF.
			get { return this[currentFrame.EventIndex].SerialNumber.ToString("X"); }
		}

		public bool CurrentFrameAuthenticationEnable
		{
			get { return this[currentFrame.EventIndex].AuthenticationKeyEnable; }
		}			

		public ushort CurrentEventFramesNumber 
		{
			get { return this[currentFrame.EventIndex].FramesNumber; }
		}

		public MCEvent.TriggerSourceType CurrentEventTriggerSource 
		{
			get { return this[currentFrame.EventIndex].TriggerSource; }
		}

		public int CurrentEventFrameWidth 
		{
			get { return this[currentFrame.EventIndex].FrameWidth; }
		}

		public int CurrentEventFrameHeight 
		{
			get { return this[currentFrame.EventIndex].FrameHeight; }
		}
		
		public bool CurrentFrameNoVideoSignal 
		{
			get { return this[currentFrame.EventIndex][currentFrame.FrameIndex].NoVideoSignal; }
		}

		public int CurrentFrameIndex 
		{
			get { return currentFrame.FrameIndex; }
		}

		public int CurrentEventIndex 
		{
			get { return currentFrame.EventIndex; }
		}

		public uint CurrentFrameSize 
		{
			get { return this[currentFrame.EventIndex][currentFrame.FrameIndex].Size; }
		}

		#endregion

		#region Frame data manipulation

		public bool AddToThumbnailCache(FrameData frameData)
		{
			// Moves the cursor as a side effect before the event is handed to the cache.
			Seek(frameData);
			mcEventSource.AddToThumbnailsCache(this[currentFrame.EventIndex], frameData.FrameIndex);
			return true;
		}

		public Bitmap ReadFrameImage()
		{
			Bitmap frameBitmap = null;
			// Rewinds so each frame overwrites the previous one from the start of the fixed
			// buffer.
			imageMemoryStream.Seek(0, SeekOrigin.Begin);
			
			if(!mcEventSource.ReadFrameImage(this[currentFrame.EventIndex], currentFrame.FrameIndex, ref imageMemoryStream))
			{
				// A failed read, such as a missing frame or one that would not fit the buffer,
				// yields an empty bitmap of the event's frame size rather than null.
				frameBitmap = new Bitmap(this[currentFrame.EventIndex].FrameWidth, this[currentFrame.EventIndex].FrameHeight);
			}
			else
			{
				// The actual frame creation
				frameBitmap = new Bitmap(imageMemoryStream);
			}
			
			return frameBitmap;
		}

		public Bitmap ReadFrameThumbnail()
		{
			// Dirty, and yes it works, first write to file then read from file
			thumbnailMemoryStream.Seek(0, SeekOrigin.Begin);

			mcEventSource.ReadFrameThumbnail(this[currentFrame.EventIndex], currentFrame.FrameIndex, ref thumbnailMemoryStream);

			Bitmap frameBitmap;

			// The BMP built in memory passes through tn.bmp in the application directory, which is
			// overwritten on each call.
			string tempPath = MCCommon.GetApplicationDirectory();
			tempPath = tempPath + Path.DirectorySeparatorChar + "tn.bmp";
			FileStream fileStream = new FileStream(tempPath, System.IO.FileMode.Create);
			thumbnailMemoryStream.WriteTo(fileStream);
			fileStream.Close();

			// A copy, so that no bitmap keeps the file that the next thumbnail rewrites open
			using (Bitmap fileBitmap = new Bitmap(tempPath))
				frameBitmap = new Bitmap(fileBitmap);
						
			return frameBitmap;
		}
		
		/// <summary>
		/// Copies raw pixels straight into the locked bitmap memory, so pixelValues must already
		/// use 24-bit rows padded to the stride (width * 3 rounded up to a multiple of four) and be
		/// no longer than that buffer.
		/// </summary>
		private static Bitmap CreateBitmapFromBytes(byte[] pixelValues, int width, int height)
		{
			Bitmap frameBitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			System.Drawing.Rectangle areaToLock = new System.Drawing.Rectangle(0, 0, frameBitmap.Width, frameBitmap.Height);
			System.Drawing.Imaging.BitmapData bitmapData = frameBitmap.LockBits(areaToLock, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			IntPtr bitmapMemoryPointer = bitmapData.Scan0;
			Marshal.Copy(pixelValues, 0, bitmapMemoryPointer, pixelValues.Length);
			frameBitmap.UnlockBits(bitmapData);

			return frameBitmap;
		}

		public bool SeekNext()
		{
			// Steps by the header's FramesNumber and wraps from the last frame of the last event
			// back to event 0, frame 0.
			if(currentFrame.FrameIndex == (this[currentFrame.EventIndex].FramesNumber-1))
			{
				// Last frame
				if(currentFrame.EventIndex == (this.Count-1))
				{
					// Last event
					currentFrame.EventIndex = 0;
					currentFrame.FrameIndex = 0;
				}
				else
				{
					// Go to next event
					currentFrame.EventIndex += 1;
					currentFrame.FrameIndex = 0;
				}
			}
			else
			{
				// Goto next frame
				currentFrame.FrameIndex += 1;
			}
			
			return true;
		}

		public bool SeekPrev()
		{
			if(currentFrame.FrameIndex == 0)
			{
				// First frame
				if(currentFrame.EventIndex == 0)
				{
					// First event
					currentFrame.EventIndex = this.Count-1;
					// Backward wrap: with 3 events whose last has 5 frames, frame 0 of event 0
					// becomes event 2, frame 4.
					currentFrame.FrameIndex = this[currentFrame.EventIndex].FramesNumber - 1;
				}
				else
				{
					// Go to prev event
					currentFrame.EventIndex -= 1;
					currentFrame.FrameIndex = this[currentFrame.EventIndex].FramesNumber - 1;
				}
			}
			else
			{
				// Goto prev frame
				currentFrame.FrameIndex -= 1;
			}
			
			return true;
		}

		public bool ExportFrame(FrameData frameData, string imagePath)
		{
			// Move to frame wi/ index
			Seek(frameData);

			Bitmap frameBitmap = this.ReadFrameImage();
			// Always saves as JPEG, whatever the extension of imagePath, and a failed read still
			// saves a blank image of the frame size.
			frameBitmap.Save(imagePath,System.Drawing.Imaging.ImageFormat.Jpeg);
			frameBitmap.Dispose();
			return true;
		}
		
		public bool AuthenticateFrame(string authenticationKey)
		{
			return true;
		}

		public bool DeleteAllImages()
		{			
			// The source clears the read-only attribute, fills the first block and every block
			// from the index to the end of the file with 0xfa, then restores the attributes; this
			// list is not cleared.
			return mcEventSource.DeleteAllImages();
		}

		#endregion

		#region Static methods

		/// <summary>
		/// Oldest first, with null events placed before all others; fits List&lt;MCEvent&gt;.Sort
		/// as a Comparison.
		/// </summary>
		public static int CompareByDate(MCEvent mcEvent1, MCEvent mcEvent2)
		{
			if(mcEvent1 == null)
			{
				if(mcEvent2 == null)
					return 0;
				else
					return -1;
			}
			else if(mcEvent2 == null)
			{
				return +1;
			}
			else
			{
				if(mcEvent1.StartTime == mcEvent2.StartTime)
				{
					return 0;
				}
				else if(mcEvent1.StartTime > mcEvent2.StartTime)
				{
					return 1;
				}
				else
				{
					return -1;
				}
            }
		}

		/// <summary>
		/// Newest first, with null events placed after all others, the mirror of CompareByDate.
		/// </summary>
		public static int CompareByDateDescending(MCEvent mcEvent1, MCEvent mcEvent2)
		{
			if(mcEvent1 == null)
			{
                if(mcEvent2 == null)
					return 0;
				else
					return 1;
			}
			else if(mcEvent2 == null)
			{
				return -1;
			}
			else
			{
				if(mcEvent1.StartTime == mcEvent2.StartTime)
				{
					return 0;
				}
				else if(mcEvent1.StartTime > mcEvent2.StartTime)
				{
					return -1;
				}
				else
				{
					return 1;
				}
			}
		}

		#endregion
	}
}
