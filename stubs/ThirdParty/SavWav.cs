// Stand-in for the third-party SavWav script: writes an AudioClip as a 16-bit PCM wav file.
using System.IO;
using UnityEngine;

public static class SavWav
{
    public static bool Save(string filename, AudioClip clip)
    {
        if (!filename.ToLower().EndsWith(".wav")) filename += ".wav";
        var samples = new float[clip.samples * clip.channels];
        clip.GetData(samples, 0);
        string path = Path.Combine(Application.persistentDataPath, filename);
        // Unlike SavWav, no missing subfolder is created first, so File.Create throws for such a
        // name.
        using (var w = new BinaryWriter(File.Create(path)))
        {
            int bytes = samples.Length * 2;
            w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVE".ToCharArray());
            w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)clip.channels);
            w.Write(clip.frequency); w.Write(clip.frequency * clip.channels * 2); w.Write((short)(clip.channels * 2)); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(bytes);
            foreach (float s in samples) w.Write((short)(Mathf.Clamp(s, -1f, 1f) * short.MaxValue));
        }
        return true;
    }
}
