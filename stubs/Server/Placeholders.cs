// Stand-in for the lessons REST server: the blank files it serves in place of images, sounds and videos.
using System.IO.Compression;
using System.Text;

namespace Server
{
    public static class Placeholders
    {
        /// <summary>8x8 transparent RGBA PNG.</summary>
        public static readonly byte[] Png = MakePng(8, 8);
        /// <summary>8x8 grey baseline JPEG.</summary>
        public static readonly byte[] Jpeg = MakeJpeg();
        /// <summary>One second of silence, 8 kHz, mono, 16-bit PCM.</summary>
        public static readonly byte[] Wav = MakeWav(8000, 8000);
        /// <summary>Just an ftyp box: enough to look like an MP4 file.</summary>
        public static readonly byte[] Mp4 = MakeMp4();
        public static readonly byte[] Svg = Encoding.UTF8.GetBytes("<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"8\" height=\"8\"/>");

        /// <summary>Bytes and content type for a file name, chosen by its extension.</summary>
        public static (byte[] bytes, string type) For(string path)
        {
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".png": return (Png, "image/png");
                case ".jpg": case ".jpeg": return (Jpeg, "image/jpeg");
                case ".wav": case ".mp3": case ".ogg": return (Wav, "audio/wav");
                case ".mp4": case ".m4v": case ".mov": case ".webm": case ".avi": return (Mp4, "video/mp4");
                case ".svg": return (Svg, "image/svg+xml");
                default: return (Array.Empty<byte>(), "application/octet-stream");
            }
        }

        static byte[] MakePng(int w, int h)
        {
            var raw = new byte[h * (1 + w * 4)];
            byte[] idat;
            using (var ms = new MemoryStream())
            {
                using (var z = new ZLibStream(ms, CompressionLevel.Optimal, true)) z.Write(raw, 0, raw.Length);
                idat = ms.ToArray();
            }
            var ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h);
            ihdr[8] = 8; ihdr[9] = 6;
            using var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", idat);
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BE(b, 0, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BE(b, 8 + data.Length, (int)~crc);
            s.Write(b);
        }

        static void BE(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static byte[] MakeJpeg()
        {
            var b = new List<byte> { 0xFF, 0xD8 };
            b.AddRange(new byte[] { 0xFF, 0xDB, 0x00, 0x43, 0x00 });
            for (int i = 0; i < 64; i++) b.Add(1);
            b.AddRange(new byte[] { 0xFF, 0xC0, 0x00, 0x0B, 0x08, 0x00, 0x08, 0x00, 0x08, 0x01, 0x01, 0x11, 0x00 });
            // One Huffman code of length 1 in each table: DC category 0, AC end of block.
            foreach (byte table in new byte[] { 0x00, 0x10 })
            {
                b.AddRange(new byte[] { 0xFF, 0xC4, 0x00, 0x14, table, 0x01 });
                for (int i = 0; i < 15; i++) b.Add(0);
                b.Add(0x00);
            }
            b.AddRange(new byte[] { 0xFF, 0xDA, 0x00, 0x08, 0x01, 0x01, 0x00, 0x00, 0x3F, 0x00 });
            b.AddRange(new byte[] { 0x3F, 0xFF, 0xD9 });
            return b.ToArray();
        }

        static byte[] MakeWav(int rate, int samples)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + samples * 2);
            w.Write(Encoding.ASCII.GetBytes("WAVEfmt ")); w.Write(16);
            w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate * 2); w.Write((short)2); w.Write((short)16);
            w.Write(Encoding.ASCII.GetBytes("data")); w.Write(samples * 2);
            w.Write(new byte[samples * 2]);
            return ms.ToArray();
        }

        static byte[] MakeMp4()
        {
            var b = new byte[24];
            BE(b, 0, 24);
            Encoding.ASCII.GetBytes("ftypisom", 0, 8, b, 4);
            BE(b, 12, 0x200);
            Encoding.ASCII.GetBytes("isommp41", 0, 8, b, 16);
            return b;
        }

        /// <summary>
        /// True when the WAV bytes hold no sound: no bytes, or only zero bytes in the data chunk
        /// (after the 44-byte header when there is no RIFF data chunk).
        /// </summary>
        public static bool IsSilent(byte[] wav)
        {
            if (wav == null || wav.Length == 0) return true;
            int start = Math.Min(44, wav.Length);
            if (wav.Length >= 12 && Encoding.ASCII.GetString(wav, 0, 4) == "RIFF")
            {
                int pos = 12;
                while (pos + 8 <= wav.Length)
                {
                    int size = BitConverter.ToInt32(wav, pos + 4);
                    if (Encoding.ASCII.GetString(wav, pos, 4) == "data") { start = pos + 8; break; }
                    if (size < 0) break;
                    pos += 8 + size + (size & 1);
                }
            }
            for (int i = start; i < wav.Length; i++)
                if (wav[i] != 0) return false;
            return true;
        }
    }
}
