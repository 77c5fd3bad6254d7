using System;
using System.IO;
using System.Drawing;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// Summary description for MCEventSourceFile.
	/// </summary>
	class MCEventSourceFile : IMCEventSource
	{
		string eventFilePath = "";
		
		const string eventsFileName = "MemoCam.evt";
		
		/// <summary>
		/// Every offset in the event file is counted in blocks of this many bytes (512), e.g. block
		/// 3 starts at byte 1,536.
		/// </summary>
		const uint blockSize = 0x200;

		/// <summary>
		/// Set by FindIndex from the index flag; decides whether an entry not starting with '|'
		/// ends the list or marks the wrap point of a cyclic recording.
		/// </summary>
		bool cyclicRecord = false;

		/// <summary>
		/// Block number of the index block, set by FindIndex; it stays 0 until an index has been
		/// read.
		/// </summary>
		uint indexOffset = 0;
		
		// Cache
		ThumbnailsCache thumbnailCache;

		#region Public methods 

		/// <summary>
		/// DetectStorage fills eventFilePath, so it must run before the cache is built on that
		/// path; false when no storage or no event file is found.
		/// </summary>
		public virtual bool Open()
		{
			// Open the events file and move the reader to the indexOffset block
			if (!DetectStorage(out eventFilePath))
				return false;
			
			thumbnailCache = new ThumbnailsCache(eventFilePath);
			return true;
		}

		/// <summary>
		/// Nothing is held open between calls; each read opens and closes its own stream.
		/// </summary>
		public virtual bool Close()
		{
			return true;
		}

		/// <summary>
		/// Bytes from the index block to the end of file, e.g. a 1,048,576-byte file with
		/// indexOffset 4 gives 1,048,576 - 2,048 = 1,046,528.
		/// </summary>
		public virtual long GetEventsCapacity()
		{
			FileInfo fileInfo = new FileInfo(eventFilePath);
			if(fileInfo.Exists)
			{
				return fileInfo.Length - indexOffset * blockSize;
			}
			else
				return 0;
		}

		public virtual bool GetList(MCEvents mcEventsList)
		{
			long eventIndexOffset = 0;

			// FindIndex sets indexOffset and cyclicRecord, which GetMCEvents reads, so it has to
			// run first.
			if(!FindIndex(eventFilePath, out eventIndexOffset))
				return false;
			
			if(!GetMCEvents(eventFilePath, mcEventsList))
				return false;
			
			return true;	// might be possitbile to have a problem reading
							// a single event and ignore it
		}

		#endregion
		
		public bool DetectStorage(out string storage)
		{
			DirectoryInfo directoryInfo = new DirectoryInfo("\\");
			FileSystemInfo[] directoryEntries = directoryInfo.GetFileSystemInfos();
			// The attributes are compared for equality, so an entry with any further attribute set
			// is not taken.
			const FileAttributes storageAttrs = FileAttributes.Directory | FileAttributes.Temporary;
			bool bStorageFound = false;
			storage ="";
			eventFilePath="";
			// A folder named by MEMOCAM_STORAGE_CARD stands for the card instead of the root scan
			string storageCard = Environment.GetEnvironmentVariable("MEMOCAM_STORAGE_CARD");
			if (!string.IsNullOrEmpty(storageCard))
			{
				storage = storageCard;
				bStorageFound = true;
			}
			else
			foreach(FileSystemInfo fsi in directoryEntries)
			{
				if (fsi.Attributes == storageAttrs)
				{
					storage = fsi.FullName;
					bStorageFound = true;
					break;
				}
			}
			
			// eventFilePath is set even when no storage was found; the result is only usable when
			// this method returns true.
			eventFilePath = storage + "\\" + eventsFileName;
			
			FileInfo fileInfo = new FileInfo(eventFilePath);
			if(bStorageFound == true)
			{
				if(fileInfo.Exists)
				{
					return true;
				}
				else
					return false;
			}
			else
				return false;
				 
		}

		private bool FindIndex(string source, out long eventIndexOffset)
		{
			uint fourCC = 0; 
			uint indexSize;

			eventIndexOffset = 0;
			try
			{
				byte[] bufRead = new byte [4];
				
			
				// Open the file to read from
				FileStream fileStreaming = new FileStream(source,FileMode.Open,FileAccess.Read);
				BinaryReader brEvents = new BinaryReader(fileStreaming); 
				
				// The last block of the file carries 'INDX' and the index block number; a file
				// under 512 bytes makes this seek go before the start, which raises IOException
				// and yields false.
				FileInfo fileInfo = new FileInfo(source);
				eventIndexOffset = 0;
				
				// Read from end of file minus blockSize
				fileStreaming.Seek(fileInfo.Length - blockSize, SeekOrigin.Begin);
				
				// Read 4 bytes => ident
				bufRead = brEvents.ReadBytes(4);	
				fourCC = MCConverter.Byte2Int(bufRead);
				if (fourCC != MCConverter.FourCC((byte)'I',(byte)'N',(byte)'D',(byte)'X')) // We don't have an index yet
				{
					brEvents.Close();
					return false;
				}
				
				// Read 4 bytes => size
				bufRead = brEvents.ReadBytes(4);	
				
				// Read 4 bytes => Start of signifatn data
				bufRead = brEvents.ReadBytes(4);	
				// e.g. index block 3 puts the index at byte 1,536 and the first event at 2,048.
				indexOffset = MCConverter.BigEndianByte2Int(bufRead);
				
				// Jump to start of index which is indexOffset blocks away
				fileStreaming.Seek(indexOffset * blockSize, SeekOrigin.Begin);
				
				// Read 4 bytes => ident
				bufRead = brEvents.ReadBytes(4);	
				fourCC = MCConverter.Byte2Int(bufRead);
				if (fourCC != MCConverter.FourCC((byte)'I',(byte)'N',(byte)'D',(byte)'X')) // We don't have an index yet
				{
					brEvents.Close();
					return false;
				}
				
				// The out value is only set once the index block itself carries 'INDX'.
				eventIndexOffset = indexOffset;
				
				// Read 4 bytes => size
				bufRead = brEvents.ReadBytes(4);	
				indexSize = MCConverter.BigEndianByte2Int(bufRead);

				// Read 12 bytes => reserved
				brEvents.ReadBytes(12);

				// Read 2 byte boolean
				bufRead = brEvents.ReadBytes(2);	
				ushort cyclicFlag = MCConverter.Byte2Short(bufRead);
				cyclicRecord = (cyclicFlag != 0) ? true : false;
				
				// Read 4 bytes => reserved
				bufRead = brEvents.ReadBytes(4);	
				
				// Read 4 bytes => NumberOfEvents
				bufRead = brEvents.ReadBytes(4);	
				uint numberOfEvents = MCConverter.BigEndianByte2Int(bufRead);
				
				// Read 4 bytes => IndexTopIndex
				bufRead = brEvents.ReadBytes(4);	
				uint indexTopIndex = MCConverter.BigEndianByte2Int(bufRead);
				
				// Closing the reader also closes the underlying stream.
				brEvents.Close();
				fileStreaming.Close();
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Fills the first block, the index block and every full block after it with 0xFA; a
		/// trailing part of less than 512 bytes is left as it was.
		/// </summary>
		private bool RemoveIndex(string source, long indexOffset)
		{
			try
			{
				long fileSizeForWriting = 0;
				byte[] fillBlock = new byte [MCEventSourceFile.blockSize];
				int  counter = 0;
				for(counter = 0; counter < fillBlock.Length; counter++)
				fillBlock[counter] = 0xfa;
		
				// Open the file for writing
				FileStream fs = new FileStream(source,FileMode.Open,FileAccess.ReadWrite);
				BinaryWriter bw = new BinaryWriter(fs); 
				
				FileInfo fileInfo = new FileInfo(source);
		
    			// overwrite the block at the begining and the block at indexOffset
	    		fs.Seek(0, SeekOrigin.Begin);
				// 0xFA is neither '|' nor 0x7F, so a later scan of the wiped event area ends at
				// its first byte.
				bw.Write(fillBlock, 0, fillBlock.Length);
		    
				fs.Seek(indexOffset * MCEventSourceFile.blockSize, SeekOrigin.Begin);
				bw.Write(fillBlock, 0, fillBlock.Length);
        
				// Invalidate all events
				fileSizeForWriting = fileInfo.Length - fs.Position;
		
				// When the file length is a multiple of 512 this also wipes the last block, so
				// FindIndex no longer finds 'INDX' there.
				for (int d=0; d < fileSizeForWriting / MCEventSourceFile.blockSize; d++ )
					bw.Write(fillBlock,0,fillBlock.Length);
				
				bw.Close();
		        fs.Close();
        
				
			}
			catch (System.IO.IOException)
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// Valid events get consecutive indexes from 0; invalid entries get none and are not added.
		/// </summary>
		private bool GetMCEvents(string source, MCEvents mcEventsList)
		{
			// Open the file to read from
			FileStream fileStreaming=new FileStream(source,FileMode.Open,FileAccess.Read);
			BinaryReader brEvents = new BinaryReader(fileStreaming); 

			// ReadNextEvent raises the state on each invalid marker in cyclic mode and sets it to
			// 2 on the next '|' after one.
			int readState = 0;	// 0 - cyclic first, 1 - cyclic second
								// 2 - reading normal events
			long eventIndex = 0;
			
			// Jump to start of events which is indexOffset + 1 blocks away
			fileStreaming.Seek((indexOffset + 1) * blockSize, SeekOrigin.Begin);
			
			while (true)		
			{
				MCEvent mcEvent = new MCEvent();
				if(!ReadNextEvent(brEvents, ref mcEvent, ref readState))
					break;
				
				// Set index of event to be always usefull
				if(mcEvent.Valid)
					mcEvent.Index = eventIndex++;
				
				// an event that is not valid marks the cyclic
				// boundary and is skipped
				if(mcEvent.Valid)
					mcEventsList.Add(mcEvent);
			}
			
			fileStreaming.Close();
			brEvents.Close();
			
			return true;
		}
		
		/// <summary>
		/// Returns false when the list ends; true with Valid false for a wrap marker or an
		/// unrecognised entry.
		/// </summary>
		private bool ReadNextEvent(BinaryReader br, ref MCEvent mcEvent, ref int state)
		{
			byte[] bufRead = new byte [4];
			uint fourCC;
			uint eventStartTime;
			uint dataStart;
			byte[] oemInfo = new byte [18];
			uint eventSize;
			byte lastEvent = 0;
			
			// Read 1 byte
			lastEvent = br.ReadByte();
			// 0x7F ends the list only after the wrap was passed; earlier it falls through and
			// counts as an invalid marker.
			if (lastEvent == 0x7F)
			if(state == 2)	// in normal reading
				return false;

			// Only one byte is consumed here, so the scan steps through a gap byte by byte.
			if (lastEvent != '|')  // Not end of last event => the event is invalid
			{
				if(cyclicRecord)
				{
					mcEvent.Valid = false;
					state++;
					return true;
				}
				else
				{
					mcEvent.Valid = false;
					return false;
				}
			}
			else
			{
				if(state > 0)
					state = 2;
			}
			
			// Read 4 bytes => identifier
			bufRead = br.ReadBytes(4);	
			// On a mismatch the four bytes are pushed back, so the next call scans from the byte
			// after '|'.
			fourCC = MCConverter.SwapBytes(bufRead);
			if (fourCC != MCConverter.FourCC((byte)'V',(byte)'H',(byte)'E',(byte)'D')) // Not a valid event detected, rewind bytes
			{
				br.BaseStream.Seek(-4, SeekOrigin.Current);
				return true;
			}
				
			// Read 4 bytes => serial number
			bufRead = br.ReadBytes(4);	
			mcEvent.SerialNumber = MCConverter.SwapBytes(bufRead);
				
			// Read 4 bytes => size of event file (diff between bFrameSize vs. bUsedSize)
			bufRead = br.ReadBytes(4);	
			
			// Read 2 bytes => number of frames
			bufRead = br.ReadBytes(2);	
			mcEvent.FramesNumber = MCConverter.Byte2Short(bufRead);
				
			// Read 4 bytes => event time stamp
			bufRead = br.ReadBytes(4);	
			eventStartTime= MCConverter.SwapBytes(bufRead);
			// Seconds since 1900-01-01, e.g. 3,600 gives 01:00 that day; ToLocalTime treats this
			// unspecified-kind value as UTC.
			mcEvent.StartTime = new DateTime(1900,1,1).AddSeconds(eventStartTime).ToLocalTime();
			
			// Read 1 byte => Trigger source
			bufRead = br.ReadBytes(1);
			mcEvent.TriggerSource = (MCEvent.TriggerSourceType)bufRead[0];
			
			// Read 1 byte => Key activated
			bufRead = br.ReadBytes(1);
			mcEvent.AuthenticationKeyEnable = (bufRead[0] == 0x00) ? false : true;
					
			// Read 2 bytes => size in x
			bufRead = br.ReadBytes(2);
			mcEvent.FrameWidth = MCConverter.Byte2Short(bufRead);

			// Read 2 bytes => size in y
			bufRead = br.ReadBytes(2);
			mcEvent.FrameHeight = MCConverter.Byte2Short(bufRead);
				
			// Read 4 bytes => Start of signifatn data => Must Swap & Multiply by 512
			bufRead = br.ReadBytes(4);	
			dataStart = MCConverter.SwapBytes(bufRead);
			
			// Read 4 bytes => Size of event => Must Swap & Multiply by 512
			bufRead = br.ReadBytes(4);
			eventSize = MCConverter.SwapBytes(bufRead);
			
            // Both fields are in blocks, e.g. dataStart 100 and eventSize 40 give block 60, byte
            // 30,720; ReadFrameData skips one block past this.
            mcEvent.Offset = (dataStart - eventSize) * blockSize;

			// READ TTN
			// 1 byte to read firste for storage
			bufRead = br.ReadBytes(1);
			mcEvent.Storage = (MCEvent.StorageType)bufRead[0];
				
			// 2 bytes for thumbnail width
			bufRead = br.ReadBytes(2);
			mcEvent.ThumbnailWidth = MCConverter.Byte2Short(bufRead);
							
			// Read 2 bytes => thumbnail height
			bufRead = br.ReadBytes(2);
			mcEvent.ThumbnailHeight = MCConverter.Byte2Short(bufRead);
				
			// Read 18 => OemInfo[18]; 18 bytes
			oemInfo = br.ReadBytes(18);
			mcEvent.OemInfo = oemInfo;
			
			// Read Thumbnail offset
			br.ReadBytes(4);

         	// Read SNVideo
         	br.ReadBytes(4);
         
         	// Read timezoneshift
         	br.ReadBytes(2);
         
         	// Read 1 byte
         	bufRead = br.ReadBytes(1);

            // One entry is 69 + 11 per frame bytes including '|', e.g. 3 frames take 102 bytes, so
            // the next read starts right after it.
            ReadEventFrames(br, ref mcEvent);

            // Read 2 => for tn.wEndID;			// = 0x0a0a;
            bufRead = br.ReadBytes(2);
            char endOfThumbnail = (char)bufRead[1];

            mcEvent.Valid = true;
            return true;
		}
		
		private bool ReadEventFrames(BinaryReader br, ref MCEvent mcEvent)
		{
			Int32 numFrames = mcEvent.FramesNumber;
			for(Int32 currFrame = 0; currFrame < numFrames; ++currFrame)
			{
				// Read the next frame
				if(!ReadNextFrame(br, ref mcEvent))
				{
					return false;
				}
			}

			return true;
		}

		private bool ReadNextFrame(BinaryReader br, ref MCEvent mcEvent)
		{
			byte[] bufRead = new byte [4];
			uint frameStartTime;
			byte bitField = 0;
			int noVideoSignal = 0;

			MCFrame mcFrame = new MCFrame();

			// Read 4 bytes = bFrameSize
			bufRead = br.ReadBytes(4);	
			mcFrame.Size = MCConverter.SwapBytes(bufRead);
			
			// Read 4 bytes => qwStartTime
			bufRead = br.ReadBytes(4);	
			frameStartTime= MCConverter.SwapBytes(bufRead);
			mcFrame.StartTime = new DateTime(1900,1,1).AddSeconds(frameStartTime).ToLocalTime();
				
			// Read 2 byte => bFrameIndex
			bufRead = br.ReadBytes(2);	
			mcFrame.Index = MCConverter.Byte2Short(bufRead);

			// Read 1 byte => No VideoSignal
			bufRead = br.ReadBytes(1);
			bitField = bufRead[0];
			// A set bit 2 (0x04) yields NoVideoSignal false, a clear bit yields true.
			noVideoSignal = (bitField & 0x04) >> 2;

			mcFrame.NoVideoSignal = (noVideoSignal == 0x01) ? false:true; 
			
			mcEvent.Add(mcFrame);

			return true;
		}
		
		/// <summary>
		/// The cache is tried first; only on a miss is the thumbnail read from the event file.
		/// </summary>
		public bool ReadFrameThumbnail(MCEvent mcEvent, int frameIndex, ref MemoryStream thumbnailMemoryStream)
		{
			// Read from cache
			byte[] thumbnailRawData = new byte[10000];
			if(!thumbnailCache.ReadThumbnailData(mcEvent, frameIndex, ref thumbnailRawData))
			{
				ReadThumbnailData(mcEvent, frameIndex, ref thumbnailRawData, MCImageType.Thumbnail);
			}
			
			CreateThumbnail(thumbnailMemoryStream, thumbnailRawData, mcEvent.ThumbnailWidth,mcEvent.ThumbnailHeight);
			
			return true;
		}

		public bool AddToThumbnailsCache(MCEvent mcEvent, int frameIndex)
		{
			thumbnailCache.Add(mcEvent);
			return true;
		}

		/// <summary>
		/// Writes an 8-bit grey BMP into thumbnailStream; the writer is left open because closing
		/// it would close the caller's stream.
		/// </summary>
		private MemoryStream CreateThumbnail(MemoryStream thumbnailStream, byte[] thumbnailRawData, int thumbnailWidth, int thumbnailHeight)
		{
			byte[] thumbnailRawDataFlipped = new byte[thumbnailRawData.Length];
			
			// Now create the Bitmap header
			BinaryWriter bw = new BinaryWriter(thumbnailStream);
			
			// BinaryWriter writes these ASCII chars as one byte each.
			bw.Write('B');
			bw.Write('M');
			// 14-byte file header plus 40-byte info header is 54, the palette is 256 x 4 = 1,024;
			// e.g. 80x60 pixels give 54 + 4,800 + 1,024 = 5,878.
			bw.Write((uint)(54 + thumbnailRawData.Length + 1024));
			bw.Write((ushort)0);
			bw.Write((ushort)0);
			// Pixel data starts after header and palette: 54 + 1,024 = 1,078.
			bw.Write((uint)1078);
			bw.Write((uint)40);
			bw.Write((uint)thumbnailWidth);
			bw.Write((uint)thumbnailHeight);
			bw.Write((ushort)1);
			bw.Write((ushort)8);
			bw.Write((uint) 0);                                     // BI_RGB is 0.
			bw.Write((uint) (thumbnailWidth * thumbnailHeight));	// Image size in bytes
			bw.Write(0);												// pixels per meter in the horizontal direction
			bw.Write(0);												// pixels per meter in the vertical direction 
			bw.Write(0);
			bw.Write(0);

			// Create the palette
			for(int i = 0; i < 256; ++ i)
			{
				bw.Write((byte)i); // Blue
				bw.Write((byte)i); // Green
				bw.Write((byte)i); // Red
				bw.Write((byte)0); // Reserved
			}

			// Was thumbnail not available? Make all black.
			if(thumbnailRawData.Length == 0)
			{
				// An empty thumbnail is drawn as width x height black pixels.
				for(int i = 0; i < thumbnailWidth * thumbnailHeight; ++i)
				{
					bw.Write((byte)0);
				}
			}
			else
			{
				// Flip the thumbnail (up reversed / down)
				int k = 0;
				// BMP rows run bottom-up, so rows are reversed into the caller's array, using the
				// copy as source.
				thumbnailRawData.CopyTo(thumbnailRawDataFlipped, 0);
				for(int j = thumbnailHeight; j > 0; --j)
				{
					for(int i = 0; i < thumbnailWidth; ++i)
					{
						thumbnailRawData[k] = thumbnailRawDataFlipped[((j-1)*thumbnailWidth) + i];
						
						k++;
					}
				}

				bw.Write(thumbnailRawData);
			}

			return thumbnailStream;
		}
	
		public bool ReadFrameImage(MCEvent mcEvent, int frameIndex, ref MemoryStream imageMemoryStream)
		{
			return ReadFrameData(mcEvent, frameIndex, ref imageMemoryStream, MCImageType.Bitmap);
		}
		
		/// <summary>
		/// Each frame starts with a 44-byte header, then tnSize thumbnail bytes, then the frame
		/// image.
		/// </summary>
		private bool ReadFrameData(MCEvent mcEvent, int frameIndex, ref MemoryStream imageMemoryStream, MCImageType imageType)
		{
			byte[] bufRead = new byte [4];
			uint endOfDTHMOffset = 0;
			uint endOfDFRM = 0;

			bool returnResult = false;

			// Open the file to read from
			FileStream fileStreaming=new FileStream(eventFilePath,FileMode.Open,FileAccess.Read);
			// The block at mcEvent.Offset is the event header; frames start one block later.
			BinaryReader brEvents = new BinaryReader(fileStreaming); 
			
			// Seek immidiatelly to the right event (skip the event block size)
			fileStreaming.Seek(mcEvent.Offset + blockSize, SeekOrigin.Begin); 

			// Jump FrameIndex DCAMS to the right frame
			for(uint i=0; i < frameIndex+1; i++)
			{
				// Read 4 => 'DTHM'
				bufRead = brEvents.ReadBytes(4);	
				MCConverter.BigEndianSwapBytes(bufRead);	
				
				// Read 4 => end of DTHM => skip us
				bufRead = brEvents.ReadBytes(4);	

				//Read 4 => end of DFRM
				bufRead = brEvents.ReadBytes(4);	
				endOfDFRM = MCConverter.BigEndianSwapBytes(bufRead);

				// Read 4 => tnSize
				bufRead = brEvents.ReadBytes(4);	
				endOfDTHMOffset = MCConverter.BigEndianSwapBytes(bufRead);

				// Read 4 => 'DCAM'
				byte [] dcamTest = brEvents.ReadBytes(4);	
				uint dcamCC = MCConverter.BigEndianSwapBytes(dcamTest);
				if(dcamCC != MCConverter.FourCC((byte)'D',(byte)'C',(byte)'A',(byte)'M'))
				{
					brEvents.Close();
					fileStreaming.Close();
					return false;
				}
				
				// Read frame start
				byte[] dcamStartTime = brEvents.ReadBytes(4);	
				uint frameStartTimex = MCConverter.BigEndianSwapBytes(dcamStartTime);
				DateTime tsFStamp = new DateTime(1900,1,1).AddSeconds(frameStartTimex);

				// Read 20 bytes => other ientifiers
				brEvents.ReadBytes(20);
				// When i reaches frameIndex the reader stands at the thumbnail; otherwise it moves
				// endOfDFRM bytes ahead (the sum and difference cancel even if the uint sum wraps)
				// and rounds up to a 512 boundary, e.g. 5,000 to 5,120.
				if(i == frameIndex)
				{
					break;
				}
				else
				{
					// Move to next frame
					// size = bytes remaining
					// = tn.dwEndOfDTHS - tn.dwStartOfDTHS;
					fileStreaming.Seek(endOfDTHMOffset + endOfDFRM - endOfDTHMOffset, SeekOrigin.Current);
					
					// Check if offset is multiplum of 512
					if((fileStreaming.Position % blockSize) != 0)
					{
						fileStreaming.Seek(blockSize - (fileStreaming.Position % blockSize), SeekOrigin.Current);
					}
				}
			}
			
			// Read the frame data
			// Here we are at the start of the thumbnail (tn.dwStartOfDTHS)
			// which correnspond to the streamIndex;

			if(endOfDTHMOffset > fileStreaming.Length - fileStreaming.Position)
			{
				brEvents.Close();
				fileStreaming.Close();
				return false;
			}

			if(imageType == MCImageType.Thumbnail)
			{
				// Read actual thumbnail
				imageMemoryStream.Write(brEvents.ReadBytes((int)endOfDTHMOffset), 0, (int)endOfDTHMOffset);
				returnResult = true;
			}
			else 
			{
				// Skip thumbnail
				brEvents.ReadBytes((int)endOfDTHMOffset);

				// Is there no real frame here?
				if(endOfDFRM == 0x00)	// DCAM SIZE - HEADER / should be
				{
					returnResult = false;
				}
				else
				{
					// e.g. endOfDFRM 60,022 and tnSize 4,800 give 60,022 - 4,800 - 22 = 55,200
					// image bytes.
					long frameSize = (long)endOfDFRM - (long)endOfDTHMOffset - 16 - 6;
					// The target stream wraps a fixed array and cannot grow, so a frame larger
					// than its free space is refused.
					if(frameSize <= 0
						|| frameSize > fileStreaming.Length - fileStreaming.Position
						|| frameSize > imageMemoryStream.Length - imageMemoryStream.Position)
					{
						returnResult = false;
					}
					else
					{
						// Read actual bmp image 
						byte[] frameBytes = brEvents.ReadBytes((int)frameSize);
						imageMemoryStream.Write(frameBytes, 0, frameBytes.Length);

						returnResult = true;
					}
				}
			}	

			brEvents.Close();
			fileStreaming.Close();

			return returnResult;
		}
		
		/// <summary>
		/// Walks the frames as ReadFrameData does; on success for Thumbnail the array is replaced
		/// by the thumbnail bytes.
		/// </summary>
		private bool ReadThumbnailData(MCEvent mcEvent, int frameIndex, ref byte[] thumbnailRawData, MCImageType imageType)
		{
			FileStream fs;
			BinaryReader br;
			byte[] bufRead = new byte [4];
			uint endOfDTHS = 0;
			uint endOfDFRM = 0;

			// Open the file to read from
			fs=new FileStream(eventFilePath,FileMode.Open,FileAccess.Read);
			br = new BinaryReader(fs); 

			// Seek immidiatelly to the right event (skip the event block size)
			fs.Seek(mcEvent.Offset + blockSize, SeekOrigin.Begin);
			bool returnResult = false;

			// Jump FrameIndex DCAMS to the right frame
			for(uint i=0; i < frameIndex+1; i++)
			{
				fs.Flush();
				// Read 4 => 'DTHM'
				bufRead = br.ReadBytes(4);	MCConverter.BigEndianSwapBytes(bufRead);	
				
				// Read 4 => end of DTHM => skip us
				bufRead = br.ReadBytes(4);	

				//Read 4 => end of DFRM
				bufRead = br.ReadBytes(4);	
				endOfDFRM = MCConverter.BigEndianSwapBytes(bufRead);

				// Read 4 => tnSize
				bufRead = br.ReadBytes(4);	
				endOfDTHS = MCConverter.BigEndianSwapBytes(bufRead);

				// Read 4 => 'DCAM'
				byte [] dcamTest = br.ReadBytes(4);	
				uint dcamCC = MCConverter.BigEndianSwapBytes(dcamTest);
				if(dcamCC != MCConverter.FourCC((byte)'D',(byte)'C',(byte)'A',(byte)'M'))
				{
					br.Close();
					fs.Close();
					return false;
				}

				// Read frame start
				byte[] dcamStartTime = br.ReadBytes(4);	
				uint frameStartTimex = MCConverter.BigEndianSwapBytes(dcamStartTime);
				DateTime tsFStamp = new DateTime(1900,1,1).AddSeconds(frameStartTimex);

				// Read 20 bytes => other ientifiers
				br.ReadBytes(20);

				if(i == frameIndex)
				{
					break;
				}
				else
				{
					// Move to next frame
					fs.Seek(endOfDTHS + endOfDFRM - endOfDTHS, SeekOrigin.Current);
					
					// Check if offset is multiplum of 512
					if((fs.Position % blockSize) != 0)
					{
						fs.Seek(blockSize - (fs.Position % blockSize), SeekOrigin.Current);
					}
				}
			}
			
			// Read the frame data
			// Here we are at the start of the thumbnail (tn.dwStartOfDTHS)
			// which correnspond to the streamIndex;
			if(endOfDTHS > fs.Length - fs.Position)
			{
				br.Close();
				fs.Close();
				return false;
			}

			// Read actual thumbnail
			if(imageType == MCImageType.Thumbnail)
			{
				// This replaces the array the caller passed in.
				thumbnailRawData = br.ReadBytes((int)endOfDTHS);
				returnResult = true;
			}
			else
			{
				// Skip thumbnail
				br.ReadBytes((int)endOfDTHS);

				// Is there no real frame here?
				// This should happen if this mcevent.dat file is created with
				// timecode and not all recorded frames are completed
				if(endOfDFRM == 0x00)	// DCAM SIZE - HEADER
				{
					returnResult = false;
				}
				else
				{
					returnResult = true;
				}
			}
	
			br.Close();
			fs.Close();
				
			return returnResult;
		}

		public bool DeleteAllImages()
		{
			FileInfo fileInfo = new FileInfo(eventFilePath);
			FileAttributes originalFileAttributes = fileInfo.Attributes;
			long indexOffset = 0;

			if((originalFileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
			{
				// The file is made writable so RemoveIndex can open it for writing.
				fileInfo.Attributes = fileInfo.Attributes & ~FileAttributes.ReadOnly;
			}
			bool deleted = false;
			if(FindIndex(eventFilePath, out indexOffset))
			{
				deleted = RemoveIndex(eventFilePath, indexOffset);
			}
			// The original attributes are restored whether or not the removal succeeded.
			fileInfo.Attributes = originalFileAttributes;

			return deleted; 
		}
	}
}
