// Stand-in for the Unity engine: art and data assets (Texture, Texture2D, Sprite, AudioClip, Font, TextAsset).
using System;
using System.Text;

namespace UnityEngine
{
    /// <summary>A size, no pixels.</summary>
    public class Texture : Object
    {
        protected Texture() { }
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        /// <summary>A blank 8x8 placeholder (what Resources gives for art nobody registered).</summary>
        Texture2D() : this(8, 8) { }
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
        /// <summary>
        /// Both Apply overloads do nothing, since the texture holds no pixels; in Unity, Apply
        /// uploads the texture's changed pixels to the GPU.
        /// </summary>
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }

        /// <summary>The size of a PNG or JPEG image, or false when the bytes are neither.</summary>
        internal static bool ReadSize(byte[] data, out int w, out int h)
        {
            w = h = 0;
            if (data == null) return false;
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G'
                && data[12] == 'I' && data[13] == 'H' && data[14] == 'D' && data[15] == 'R')
            {
                w = BigEndian(data, 16, 4);
                h = BigEndian(data, 20, 4);
                return w > 0 && h > 0;
            }
            if (data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                int i = 2;
                while (i + 3 < data.Length)
                {
                    if (data[i] != 0xFF) { i++; continue; }
                    byte marker = data[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7)) { i += 2; continue; }
                    if (marker == 0xD9 || marker == 0xDA) return false;
                    int length = BigEndian(data, i + 2, 2);
                    bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                    if (frame && i + 8 < data.Length)
                    {
                        h = BigEndian(data, i + 5, 2);
                        w = BigEndian(data, i + 7, 2);
                        return w > 0 && h > 0;
                    }
                    i += 2 + length;
                }
            }
            return false;
        }

        static int BigEndian(byte[] d, int at, int count)
        {
            int v = 0;
            for (int k = 0; k < count; k++) v = (v << 8) | d[at + k];
            return v;
        }
    }

    public static class ImageConversion
    {
        /// <summary>Takes the size from a PNG or JPEG header; anything else gives false and an 8x8 texture, as Unity does.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data) { return LoadImage(tex, data, false); }
        /// <summary>
        /// markNonReadable is ignored here; in Unity, true frees the texture's CPU-side copy after
        /// loading, so its pixels can no longer be read. Only the size is taken from the bytes, and
        /// no pixels are decoded.
        /// </summary>
        public static bool LoadImage(this Texture2D tex, byte[] data, bool markNonReadable)
        {
            if (Texture2D.ReadSize(data, out int w, out int h))
            {
                tex.width = w;
                tex.height = h;
                return true;
            }
            tex.width = tex.height = 8;
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>A blank placeholder over a blank 8x8 texture.</summary>
        Sprite() : this(new Texture2D(8, 8), new Rect(0, 0, 8, 8), new Vector2(0.5f, 0.5f), 100f) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            this.pixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels from the rect's corner, as Unity gives it (Create takes it normalized).</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.x < 0 || rect.y < 0 || rect.xMax > texture.width || rect.yMax > texture.height)
                throw new ArgumentException("Could not create sprite (" + rect.x + ", " + rect.y + ", " + rect.width + ", " + rect.height + ") from a " + texture.width + "x" + texture.height + " texture.");
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
    }

    public enum AudioType
    {
        UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24
    }

    /// <summary>Sample data kept for real; silence until set.</summary>
    public sealed class AudioClip : Object
    {
        float[] data;

        /// <summary>A blank placeholder: one second of silence, mono, 44.1 kHz.</summary>
        AudioClip() : this(44100, 1, 44100) { }
        AudioClip(int samples, int channels, int frequency)
        {
            this.samples = samples;
            this.channels = channels;
            this.frequency = frequency;
        }

        /// <summary>Sample frames (per channel).</summary>
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        /// <summary>Seconds.</summary>
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        /// <summary>
        /// stream is ignored here, so every created clip keeps its samples in memory, whereas in
        /// Unity a streamed clip is filled on the fly by a reader callback.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (name == null) throw new NullReferenceException();
            if (lengthSamples <= 0) throw new ArgumentException("Length of created clip must be larger than 0");
            if (channels <= 0) throw new ArgumentException("Number of channels in created clip must be greater than 0");
            if (frequency <= 0) throw new ArgumentException("Frequency in created clip must be greater than 0");
            return new AudioClip(lengthSamples, channels, frequency) { name = name };
        }

        /// <summary>Fills data from the clip, starting at that sample frame; reads past the end wrap around to the start.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = samples * channels;
            if (total <= 0 || offsetSamples < 0) return false;
            int start = offsetSamples * channels % total;
            for (int i = 0; i < data.Length; i++) data[i] = this.data == null ? 0f : this.data[(start + i) % total];
            return true;
        }

        /// <summary>Writes data into the clip, starting at that sample frame; writes past the end wrap around to the start.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            int total = samples * channels;
            if (total <= 0 || offsetSamples < 0) return false;
            if (this.data == null) this.data = new float[total];
            int start = offsetSamples * channels % total;
            for (int i = 0; i < data.Length; i++) this.data[(start + i) % total] = data[i];
            return true;
        }

        /// <summary>
        /// A clip from a downloaded or read file: a WAV's PCM samples for real; for MP3 and Ogg Vorbis
        /// silence as long as the file tells; otherwise one second of silence.
        /// </summary>
        internal static AudioClip FromFile(string name, byte[] bytes, AudioType type)
        {
            // The AudioType argument is not used: the format is found from the bytes, trying WAV,
            // then Ogg, then MP3, and null or unrecognized bytes give one second of silence. Unity
            // decodes a download according to the type it is given.
            AudioClip clip = bytes == null ? null : FromWav(bytes) ?? FromOgg(bytes) ?? FromMp3(bytes);
            clip = clip ?? new AudioClip();
            clip.name = name ?? "";
            return clip;
        }

        static int LE(byte[] d, int at, int count)
        {
            int v = 0;
            for (int k = count - 1; k >= 0; k--) v = (v << 8) | d[at + k];
            return v;
        }

        static bool Tag(byte[] d, int at, string tag)
        {
            if (at < 0 || at + tag.Length > d.Length) return false;
            for (int k = 0; k < tag.Length; k++) if (d[at + k] != tag[k]) return false;
            return true;
        }

        static AudioClip FromWav(byte[] d)
        {
            if (!Tag(d, 0, "RIFF") || !Tag(d, 8, "WAVE")) return null;
            int format = 0, channels = 0, rate = 0, bits = 0, pos = 12;
            while (pos + 8 <= d.Length)
            {
                int size = LE(d, pos + 4, 4);
                int body = pos + 8;
                if (Tag(d, pos, "fmt ") && body + 16 <= d.Length)
                {
                    format = LE(d, body, 2);
                    channels = LE(d, body + 2, 2);
                    rate = LE(d, body + 4, 4);
                    bits = LE(d, body + 14, 2);
                    if (format == 0xFFFE && size >= 40 && body + 26 <= d.Length) format = LE(d, body + 24, 2);
                }
                else if (Tag(d, pos, "data"))
                {
                    if (channels <= 0 || rate <= 0 || bits <= 0 || (format != 1 && format != 3)) return null;
                    int available = d.Length - body;
                    if (size < 0 || size > available) size = available;
                    int width = bits / 8;
                    int frames = size / (width * channels);
                    if (frames <= 0) return null;
                    var clip = new AudioClip(frames, channels, rate);
                    var samples = new float[frames * channels];
                    for (int i = 0; i < samples.Length; i++)
                    {
                        int at = body + i * width;
                        if (format == 3 && bits == 32) samples[i] = BitConverter.ToSingle(d, at);
                        else if (format == 3 && bits == 64) samples[i] = (float)BitConverter.ToDouble(d, at);
                        else if (bits == 8) samples[i] = (d[at] - 128) / 128f;
                        else if (bits == 16) samples[i] = (short)LE(d, at, 2) / 32768f;
                        else if (bits == 24) samples[i] = ((LE(d, at, 3) << 8) >> 8) / 8388608f;
                        else if (bits == 32) samples[i] = LE(d, at, 4) / 2147483648f;
                        else return null;
                    }
                    clip.data = samples;
                    return clip;
                }
                if (size < 0) return null;
                pos = body + size + (size & 1);
            }
            return null;
        }

        static AudioClip FromOgg(byte[] d)
        {
            if (!Tag(d, 0, "OggS")) return null;
            int id = -1;
            for (int i = 0; i + 7 <= d.Length && i < 512; i++) if (d[i] == 1 && Tag(d, i + 1, "vorbis")) { id = i; break; }
            if (id < 0 || id + 16 > d.Length) return null;
            int channels = d[id + 11];
            int rate = LE(d, id + 12, 4);
            long granule = -1;
            for (int i = d.Length - 14; i >= 0; i--)
                if (Tag(d, i, "OggS")) { granule = BitConverter.ToInt64(d, i + 6); break; }
            if (channels <= 0 || rate <= 0 || granule <= 0 || granule > int.MaxValue) return null;
            return new AudioClip((int)granule, channels, rate);
        }

        static readonly int[] mp3Rates = { 44100, 48000, 32000 };
        static readonly int[,] mp3Bitrates =
        {
            { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
            { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 }
        };

        /// <summary>Counts the Layer III frames of an MP3 (after any ID3v2 tag).</summary>
        static AudioClip FromMp3(byte[] d)
        {
            int pos = 0;
            if (Tag(d, 0, "ID3") && d.Length > 10)
                pos = 10 + ((d[6] & 0x7F) << 21 | (d[7] & 0x7F) << 14 | (d[8] & 0x7F) << 7 | (d[9] & 0x7F));
            long frames = 0;
            int rate = 0, channels = 0;
            while (pos + 4 <= d.Length)
            {
                if (d[pos] != 0xFF || (d[pos + 1] & 0xE0) != 0xE0) { if (frames > 0) break; pos++; continue; }
                int version = (d[pos + 1] >> 3) & 3;
                int layer = (d[pos + 1] >> 1) & 3;
                int bitIndex = d[pos + 2] >> 4;
                int rateIndex = (d[pos + 2] >> 2) & 3;
                if (version == 1 || layer != 1 || bitIndex == 0 || bitIndex == 15 || rateIndex == 3) { if (frames > 0) break; pos++; continue; }
                bool mpeg1 = version == 3;
                int frameRate = mp3Rates[rateIndex] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
                int bitrate = mp3Bitrates[mpeg1 ? 0 : 1, bitIndex] * 1000;
                int padding = (d[pos + 2] >> 1) & 1;
                int size = (mpeg1 ? 144 : 72) * bitrate / frameRate + padding;
                frames += mpeg1 ? 1152 : 576;
                rate = frameRate;
                channels = (d[pos + 3] >> 6) == 3 ? 1 : 2;
                pos += size;
            }
            if (frames <= 0 || frames > int.MaxValue) return null;
            return new AudioClip((int)frames, channels, rate);
        }
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        /// <summary>
        /// size is ignored and no installed font is looked up, so any name gives an empty Font with
        /// that name; in Unity this builds a dynamic font from the operating system's fonts.
        /// </summary>
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }

    public class TextAsset : Object
    {
        readonly byte[] content;
        public TextAsset() : this("") { }
        public TextAsset(string text) { content = Encoding.UTF8.GetBytes(text ?? ""); }
        public string text { get { return Encoding.UTF8.GetString(content); } }
        public byte[] bytes { get { return content; } }
        public override string ToString() { return text; }
    }
}
