// Stand-in for the Windows Phone platform: XNA's title files and sound, with the console in the speaker's place.
using System;
using System.IO;

namespace Microsoft.Xna.Framework
{
    public static class TitleContainer
    {
        // Title files lie beside the running program.
        public static Stream OpenStream(string name)
        {
            return File.OpenRead(Path.Combine(AppContext.BaseDirectory, name));
        }
    }
}

namespace Microsoft.Xna.Framework.Audio
{
    public class SoundEffect
    {
        internal TimeSpan Duration;

        // Reads a PCM RIFF WAVE: the fmt chunk's byte rate and the data chunk's length give its duration.
        public static SoundEffect FromStream(Stream stream)
        {
            var reader = new BinaryReader(stream);
            if (new string(reader.ReadChars(4)) != "RIFF" | reader.ReadInt32() < 0 | new string(reader.ReadChars(4)) != "WAVE")
                throw new ArgumentException("Not a RIFF WAVE file.");
            int byteRate = 0;
            while (true)
            {
                string chunk = new string(reader.ReadChars(4));
                int size = reader.ReadInt32();
                if (chunk == "data" && byteRate > 0)
                    return new SoundEffect { Duration = TimeSpan.FromSeconds((double)size / byteRate) };
                byte[] body = reader.ReadBytes(size + size % 2);
                if (chunk == "fmt ")
                {
                    if (BitConverter.ToInt16(body, 0) != 1)
                        throw new ArgumentException("Not PCM sound.");
                    byteRate = BitConverter.ToInt32(body, 8);
                }
            }
        }

        public SoundEffectInstance CreateInstance()
        {
            return new SoundEffectInstance { Sound = this };
        }
    }

    public class SoundEffectInstance
    {
        internal SoundEffect Sound;

        public void Play()
        {
            Console.WriteLine("(beep: " + Sound.Duration.TotalSeconds.ToString("0.00") + " s of sound plays)");
        }
    }
}
