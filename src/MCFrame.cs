/*
 * Plain holder for one frame's header fields as the event reader fills them; NoVideoSignal is true
 * when bit 0x04 of the frame's flag byte is clear.
 */
using System.Drawing;
using System;
namespace JalnoRio.MemoCamCE
{
	/// <summary>
	/// MCFrame class
	/// </summary>
	public class MCFrame
	{
		private uint		size;
		private DateTime 	startTime;
		private ushort		index;
		private bool		noVideoSignal;

		#region Properties

		public uint Size
		{
			get { return size; }
			set { size = value; }
		}

		public DateTime StartTime 
		{
			get { return startTime; }
			set { startTime = value; }
		}

		public ushort Index
		{
			get { return index; }
			set { index = value; }
		}

		public bool NoVideoSignal
		{
			get { return noVideoSignal; }
			set { noVideoSignal = value; }
		}

		#endregion
	}
}
