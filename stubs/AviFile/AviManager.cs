// Stands in for the AviFile library's AviManager and VideoStream (a wrapper over Windows'
// avifil32). This replacement writes an uncompressed (24-bit DIB) AVI file itself, so the
// isCompressed choice (a codec dialog on Windows) has no effect here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;

namespace AviFile
{
    public class AviManager
    {
        private readonly FileStream _file;
        private readonly BinaryWriter _writer;
        private VideoStream _stream;

        public AviManager(string fileName, bool open)
        {
            _file = new FileStream(fileName, open ? FileMode.Open : FileMode.Create, FileAccess.ReadWrite);
            _writer = new BinaryWriter(_file, Encoding.ASCII);
        }

        public VideoStream AddVideoStream(bool isCompressed, double frameRate, Bitmap firstFrame)
        {
            _stream = new VideoStream(_writer, frameRate, firstFrame.Width, firstFrame.Height);
            _stream.AddFrame(firstFrame);
            return _stream;
        }

        public void Close()
        {
            if (_stream != null)
                _stream.Finish();
            _writer.Close();
        }
    }

    public class VideoStream
    {
        private readonly BinaryWriter _w;
        private readonly int _width, _height, _frameSize;
        private readonly List<long> _offsets = new List<long>();
        private long _moviStart, _avihFrames, _strhLength;

        internal VideoStream(BinaryWriter writer, double frameRate, int width, int height)
        {
            _w = writer;
            _width = width;
            _height = height;
            _frameSize = ((width * 3 + 3) & ~3) * height;
            Tag("RIFF"); _w.Write(0); Tag("AVI ");
            Tag("LIST"); _w.Write(4 + 8 + 56 + 8 + 4 + 8 + 56 + 8 + 40); Tag("hdrl");
            Tag("avih"); _w.Write(56);
            _w.Write((int)(1000000 / frameRate)); _w.Write((int)(_frameSize * frameRate)); _w.Write(0);
            _w.Write(0x10); _avihFrames = _w.BaseStream.Position; _w.Write(0); _w.Write(0); _w.Write(1);
            _w.Write(_frameSize); _w.Write(width); _w.Write(height); _w.Write(new byte[16]);
            Tag("LIST"); _w.Write(4 + 8 + 56 + 8 + 40); Tag("strl");
            Tag("strh"); _w.Write(56); Tag("vids"); Tag("DIB "); _w.Write(0); _w.Write(0); _w.Write(0);
            _w.Write(1000); _w.Write((int)(frameRate * 1000)); _w.Write(0);
            _strhLength = _w.BaseStream.Position; _w.Write(0); _w.Write(_frameSize); _w.Write(-1); _w.Write(0);
            _w.Write((short)0); _w.Write((short)0); _w.Write((short)width); _w.Write((short)height);
            Tag("strf"); _w.Write(40); _w.Write(40); _w.Write(width); _w.Write(height); _w.Write((short)1);
            _w.Write((short)24); _w.Write(0); _w.Write(_frameSize); _w.Write(0); _w.Write(0); _w.Write(0); _w.Write(0);
            Tag("LIST"); _w.Write(0); _moviStart = _w.BaseStream.Position; Tag("movi");
        }

        private void Tag(string fourcc)
        {
            _w.Write(Encoding.ASCII.GetBytes(fourcc));
        }

        public void AddFrame(Bitmap frame)
        {
            if (frame.Width != _width || frame.Height != _height)
                throw new ArgumentException("The frame size differs from the stream's.");
            _offsets.Add(_w.BaseStream.Position - _moviStart);
            Tag("00db"); _w.Write(_frameSize);
            BitmapData data = frame.LockBits(new Rectangle(0, 0, _width, _height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                int row = (_width * 3 + 3) & ~3;
                byte[] line = new byte[Math.Max(row, Math.Abs(data.Stride))];
                for (int y = _height - 1; y >= 0; y--)
                {
                    System.Runtime.InteropServices.Marshal.Copy(IntPtr.Add(data.Scan0, y * data.Stride), line, 0, _width * 3);
                    _w.Write(line, 0, row);
                }
            }
            finally
            {
                frame.UnlockBits(data);
            }
        }

        internal void Finish()
        {
            long moviEnd = _w.BaseStream.Position;
            Tag("idx1"); _w.Write(_offsets.Count * 16);
            foreach (long offset in _offsets)
            {
                Tag("00db"); _w.Write(0x10); _w.Write((int)offset); _w.Write(_frameSize);
            }
            long end = _w.BaseStream.Position;
            Patch(4, (int)(end - 8));
            Patch(_moviStart - 4, (int)(moviEnd - _moviStart));
            Patch(_avihFrames, _offsets.Count);
            Patch(_strhLength, _offsets.Count);
            _w.BaseStream.Position = end;
        }

        private void Patch(long position, int value)
        {
            _w.BaseStream.Position = position;
            _w.Write(value);
        }
    }
}
