using System;
using System.Collections.Generic;

namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// MCEvent class: one recorded event, holding its frames
	/// </summary>
	public class MCEvent : List<MCFrame>
	{
		/// <summary>
		/// What triggered the recording, as the byte stored on the card.
		/// </summary>
		public enum TriggerSourceType : byte
		{
		}

		/// <summary>
		/// Storage byte read from the event's thumbnail header.
		/// </summary>
		public enum StorageType : byte
		{
		}

		private long				index;
		private bool				valid;
		private uint				serialNumber;
		private ushort				framesNumber;
		private DateTime			startTime;
		private TriggerSourceType	triggerSource;
		private bool				authenticationKeyEnable;
		private ushort				frameWidth;
		private ushort				frameHeight;
		private ushort				thumbnailWidth;
		private ushort				thumbnailHeight;
		private long				offset;
		private StorageType			storage;
		private byte[]				oemInfo;

		#region Properties

		public long Index
		{
			get { return index; }
			set { index = value; }
		}

		public bool Valid
		{
			get { return valid; }
			set { valid = value; }
		}

		public uint SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}

		public ushort FramesNumber
		{
			get { return framesNumber; }
			set { framesNumber = value; }
		}

		public DateTime StartTime
		{
			get { return startTime; }
			set { startTime = value; }
		}

		public TriggerSourceType TriggerSource
		{
			get { return triggerSource; }
			set { triggerSource = value; }
		}

		public bool AuthenticationKeyEnable
		{
			get { return authenticationKeyEnable; }
			set { authenticationKeyEnable = value; }
		}

		public ushort FrameWidth
		{
			get { return frameWidth; }
			set { frameWidth = value; }
		}

		public ushort FrameHeight
		{
			get { return frameHeight; }
			set { frameHeight = value; }
		}

		public ushort ThumbnailWidth
		{
			get { return thumbnailWidth; }
			set { thumbnailWidth = value; }
		}

		public ushort ThumbnailHeight
		{
			get { return thumbnailHeight; }
			set { thumbnailHeight = value; }
		}

		/// <summary>
		/// Byte offset of the event's block on the card; its frames start one block later.
		/// </summary>
		public long Offset
		{
			get { return offset; }
			set { offset = value; }
		}

		public StorageType Storage
		{
			get { return storage; }
			set { storage = value; }
		}

		public byte[] OemInfo
		{
			get { return oemInfo; }
			set { oemInfo = value; }
		}

		#endregion
	}
}
