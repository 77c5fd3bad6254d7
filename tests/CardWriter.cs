/*
 * Lays the card out in memory in 512-byte blocks and writes it to disk in one go. Every section is
 * padded to a whole block, so at any point a block number is the stream length divided by Block.
 * Write also fills in each event's FileIndex and each frame's Size, which Name, the event headers
 * and the tests' size checks rely on, so those values are only right after Write has run. The
 * small encoders at the end emit integers in the byte orders that the reader expects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace JalnoRio.MemoCamCE.Tests
{
    /// <summary>
    /// Writes a card's MemoCam.evt in the layout that MCEventSourceFile and ThumbnailsCache read:
    /// a header block, each event's block and frames, the index block, the event headers and the
    /// closing block that points at the index. Each frame's image is one colour and its thumbnail
    /// one grey, so a test can tell which frame it was shown.
    /// </summary>
    public static class CardWriter
    {
        public const int Block = 512, FrameWidth = 32, FrameHeight = 24, ThumbnailWidth = 40, ThumbnailHeight = 30;
        /// <summary>
        /// Times go on the card as whole seconds after this moment, with fractions truncated by
        /// Seconds.
        /// </summary>
        static readonly DateTime epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public class Frame
        {
            public DateTime Time;
            public bool NoVideoSignal;
            public Color Colour;
            public byte Grey;
            public int Index;
            /// <summary>
            /// Set by WriteFrame to the bytes the frame took, padding included, so it is always a
            /// multiple of Block.
            /// </summary>
            public uint Size;
        }

        public class Event
        {
            public uint Serial;
            public DateTime Time;
            public byte Trigger;
            public bool Key;
            public int FileIndex;
            public List<Frame> Frames = new List<Frame>();
            /// <summary>
            /// Numbers are one-based and three digits wide: FileIndex 1 with frame 0 gives
            /// "C1-E002-001".
            /// </summary>
            public string Name(Frame frame) => string.Format("C1-E{0:000}-{1:000}", FileIndex + 1, frame.Index + 1);
        }

        /// <summary>Two units, four events in no date order, 18 frames, three without video signal.</summary>
        public static List<Event> Sample()
        {
            // By date the list order is events 1, 3, 0, 2, and their 5, 4, 6 and 3 frames add up
            // to 18.
            var events = new List<Event>
            {
                NewEvent(0x1A2B3C4D, new DateTime(2026, 3, 2, 10, 0, 0, DateTimeKind.Utc), 5, 1, false),
                NewEvent(0x00C0FFEE, new DateTime(2026, 3, 1, 8, 30, 0, DateTimeKind.Utc), 4, 2, true),
                NewEvent(0x1A2B3C4D, new DateTime(2026, 3, 3, 14, 15, 0, DateTimeKind.Utc), 6, 3, false),
                NewEvent(0x00C0FFEE, new DateTime(2026, 3, 1, 12, 0, 0, DateTimeKind.Utc), 3, 1, false),
            };
            events[2].Frames[2].NoVideoSignal = events[2].Frames[3].NoVideoSignal = events[3].Frames[0].NoVideoSignal = true;
            int k = 0;
            foreach (var ev in events)
                foreach (var frame in ev.Frames)
                {
                    k++;
                    // k runs from 1 to 18 over all frames, so every colour differs; k = 1 gives
                    // (37, 91, 241), and blue stays at 88 or more.
                    frame.Colour = Color.FromArgb(255, (k * 37) % 256, (k * 71 + 20) % 256, 250 - k * 9);
                    // 97 is odd, so k * 97 mod 256 gives 18 different greys: 97, 194 and 35 for
                    // the first three.
                    frame.Grey = (byte)(k * 97 % 256);
                }
            return events;
        }

        static Event NewEvent(uint serial, DateTime time, int frames, byte trigger, bool key)
        {
            var ev = new Event { Serial = serial, Time = time, Trigger = trigger, Key = key };
            for (int i = 0; i < frames; i++)
                ev.Frames.Add(new Frame { Index = i, Time = time.AddSeconds(i) });
            return ev;
        }

        /// <summary>The frames in the order the main list shows them: events by date.</summary>
        public static List<Tuple<Event, Frame>> ListOrder(IEnumerable<Event> events) =>
            events.OrderBy(ev => ev.Time).SelectMany(ev => ev.Frames.Select(fr => Tuple.Create(ev, fr))).ToList();

        /// <summary>Writes the card file; without an index the closing block is left blank.</summary>
        public static void Write(string path, IList<Event> events, bool withIndex = true)
        {
            var card = new MemoryStream();
            card.Write(new byte[Block], 0, Block);
            var eventBlocks = new List<long>();
            for (int e = 0; e < events.Count; e++)
            {
                events[e].FileIndex = e;
                // Records the event's own blank block; its frames follow straight after it because
                // each frame ends on a block boundary.
                eventBlocks.Add(card.Length / Block);
                card.Write(new byte[Block], 0, Block);
                foreach (var frame in events[e].Frames)
                    WriteFrame(card, frame);
            }

            long indexBlock = card.Length / Block;
            var index = new MemoryStream();
            // The index block holds a tag, the big-endian block size, 18 blank bytes, the event
            // count and a zero word, then padding.
            index.Write(new byte[] { (byte)'I', (byte)'N', (byte)'D', (byte)'X' }, 0, 4);
            Put(index, BigEndian(Block));
            index.Write(new byte[12 + 2 + 4], 0, 18);  // reserved, not cyclic, reserved
            Put(index, BigEndian((uint)events.Count));
            Put(index, BigEndian(0));
            Pad(index);
            index.WriteTo(card);

            var headers = new MemoryStream();
            for (int e = 0; e < events.Count; e++)
            {
                // Frame sizes sum to whole blocks, so adding one Block also counts the event
                // block. Five 4096-byte frames give (20480 + 512) / 512 = 41, and the first event,
                // at block 1, gets 42, the block just past its frames.
                long blocks = (events[e].Frames.Sum(f => f.Size) + Block) / Block;
                WriteEventHeader(headers, events[e], (uint)(eventBlocks[e] + blocks), (uint)blocks);
            }
            headers.WriteByte(0);  // no '|': the list ends
            Pad(headers);
            headers.WriteTo(card);

            // Without an index the closing block stays all zero and names no index block.
            var closing = new byte[Block];
            if (withIndex)
            {
                new byte[] { (byte)'I', (byte)'N', (byte)'D', (byte)'X' }.CopyTo(closing, 0);
                BigEndian(Block).CopyTo(closing, 4);
                // The index block number sits at bytes 8 to 11, where CardTests reads it back.
                BigEndian((uint)indexBlock).CopyTo(closing, 8);
            }
            card.Write(closing, 0, Block);
            File.WriteAllBytes(path, card.ToArray());
        }

        /// <summary>
        /// Writes six header words, 20 blank bytes, the grey thumbnail, the BMP and 22 blank bytes,
        /// then pads: 24 + 20 + 1200 + 2358 + 22 = 3624 bytes round up to 4096.
        /// </summary>
        static void WriteFrame(MemoryStream card, Frame frame)
        {
            long start = card.Length;
            byte[] image = Bitmap24(frame.Colour);
            uint thumbnailSize = ThumbnailWidth * ThumbnailHeight;
            Put(card, Header(FourCC("DTHM")));
            Put(card, Header(1));
            // Counts the thumbnail, the image and the closing 22 blank bytes: 1200 + 2358 + 22 =
            // 3580.
            Put(card, Header((uint)(thumbnailSize + image.Length + 22)));
            Put(card, Header(thumbnailSize));
            Put(card, Header(FourCC("DCAM")));
            Put(card, Header(Seconds(frame.Time)));
            card.Write(new byte[20], 0, 20);
            card.Write(Enumerable.Repeat(frame.Grey, (int)thumbnailSize).ToArray(), 0, (int)thumbnailSize);
            Put(card, image);
            card.Write(new byte[22], 0, 22);
            Pad(card);
            frame.Size = (uint)(card.Length - start);
        }

        static void WriteEventHeader(MemoryStream headers, Event ev, uint dataStart, uint eventSize)
        {
            headers.WriteByte((byte)'|');
            Put(headers, Record(FourCC("VHED")));
            Put(headers, Record(ev.Serial));
            // The event size appears in bytes here and in blocks further on; both counts include
            // the event block.
            Put(headers, Record(eventSize * Block));
            Put(headers, Short((ushort)ev.Frames.Count));
            Put(headers, Record(Seconds(ev.Time)));
            headers.WriteByte(ev.Trigger);
            headers.WriteByte((byte)(ev.Key ? 1 : 0));
            Put(headers, Short(FrameWidth));
            Put(headers, Short(FrameHeight));
            Put(headers, Record(dataStart));
            Put(headers, Record(eventSize));
            headers.WriteByte(1);  // storage
            Put(headers, Short(ThumbnailWidth));
            Put(headers, Short(ThumbnailHeight));
            headers.Write(new byte[18 + 4 + 4 + 2 + 1], 0, 29);  // OEM info, thumbnail offset, video serial, time zone, reserved
            foreach (var frame in ev.Frames)
            {
                Put(headers, Record(frame.Size));
                Put(headers, Record(Seconds(frame.Time)));
                Put(headers, Short((ushort)frame.Index));
                // Each frame entry holds its size, seconds, index and a status byte, which is 0x04
                // with signal and 0x00 without.
                headers.WriteByte((byte)(frame.NoVideoSignal ? 0x00 : 0x04));
            }
            headers.Write(new byte[] { 0x0a, 0x0a }, 0, 2);
        }

        /// <summary>A bottom-up 24-bit BMP of one colour.</summary>
        static byte[] Bitmap24(Color colour)
        {
            // Rows round up to four bytes; 32 pixels take 96 bytes, already aligned, so the file
            // is 54 + 96 * 24 = 2358 bytes.
            int stride = (FrameWidth * 3 + 3) & ~3, size = 54 + stride * FrameHeight;
            var bmp = new BinaryWriter(new MemoryStream());
            bmp.Write((byte)'B'); bmp.Write((byte)'M'); bmp.Write(size); bmp.Write(0); bmp.Write(54);
            bmp.Write(40); bmp.Write(FrameWidth); bmp.Write(FrameHeight); bmp.Write((short)1); bmp.Write((short)24);
            bmp.Write(0); bmp.Write(stride * FrameHeight); bmp.Write(2835); bmp.Write(2835); bmp.Write(0); bmp.Write(0);
            for (int y = 0; y < FrameHeight; y++)
                for (int x = 0; x < stride; x++)
                    bmp.Write(x < FrameWidth * 3 ? new[] { colour.B, colour.G, colour.R }[x % 3] : (byte)0);
            return ((MemoryStream)bmp.BaseStream).ToArray();
        }

        static uint Seconds(DateTime time) => (uint)(time - epoch).TotalSeconds;
        static uint FourCC(string tag) => MCConverter.FourCC((byte)tag[0], (byte)tag[1], (byte)tag[2], (byte)tag[3]);
        // The inverses of MCConverter's readers: BigEndianByte2Int, BigEndianSwapBytes, SwapBytes, Byte2Short
        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
        /// <summary>
        /// For 0x11223344, Header gives 22 11 44 33, Record gives 33 44 11 22 and BigEndian gives
        /// 11 22 33 44.
        /// </summary>
        static byte[] Header(uint v) => new[] { (byte)(v >> 16), (byte)(v >> 24), (byte)v, (byte)(v >> 8) };
        static byte[] Record(uint v) => new[] { (byte)(v >> 8), (byte)v, (byte)(v >> 24), (byte)(v >> 16) };
        static byte[] Short(ushort v) => new[] { (byte)(v >> 8), (byte)v };
        static void Put(Stream s, byte[] b) => s.Write(b, 0, b.Length);
        /// <summary>
        /// Adds nothing when the stream already ends on a block boundary.
        /// </summary>
        static void Pad(MemoryStream s) { while (s.Length % Block != 0) s.WriteByte(0); }
    }
}
