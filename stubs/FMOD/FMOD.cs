/*
 * Stand-in for the FMOD Ex C# API, with only the members that HearCoachAudio calls. It makes no
 * sound; it keeps the timing. The mixer clock runs from real time at the rate that
 * getSoftwareFormat reports. A sound's length is read from its WAV header; a channel plays from
 * its start (setDelay DSPCLOCK_START) for that length plus the END_MS delay, not counting time
 * spent paused, and update() fires the END callback of each channel that has just finished.
 * What a channel plays is written to standard error, the device's log, where a user can "hear" it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FMOD
{
	public enum RESULT { OK, ERR_FILE_NOTFOUND, ERR_FORMAT, ERR_INVALID_HANDLE }

	[Flags]
	public enum MODE : uint { DEFAULT = 0, LOOP_NORMAL = 0x2, SOFTWARE = 0x40, OPENUSER = 0x100 }

	public enum INITFLAGS { NORMAL = 0 }

	public enum CHANNELINDEX { FREE = -1 }

	public enum SOUND_FORMAT { NONE, PCM16 = 2 }

	public enum DSP_RESAMPLER { LINEAR = 1 }

	public enum DELAYTYPE { END_MS, DSPCLOCK_START }

	public enum CHANNEL_CALLBACKTYPE { END }

	public delegate RESULT CHANNEL_CALLBACK(IntPtr channelraw, CHANNEL_CALLBACKTYPE type, IntPtr commanddata1, IntPtr commanddata2);

	public struct CREATESOUNDEXINFO
	{
		public int cbsize;
		public int defaultfrequency;
		public int numsubsounds;
		public int numchannels;
		public SOUND_FORMAT format;
	}

	public static class DELAYTYPE_UTILITY
	{
		public static void FMOD_64BIT_ADD(ref uint hi1, ref uint lo1, uint hi2, uint lo2)
		{
			ulong sum = (((ulong)hi1 << 32) | lo1) + (((ulong)hi2 << 32) | lo2);
			hi1 = (uint)(sum >> 32);
			lo1 = (uint)sum;
		}
	}

	public static class Factory
	{
		public static RESULT System_Create(ref System system)
		{
			system = new System();
			return RESULT.OK;
		}
	}

	public class System
	{
		internal const int Rate = 48000;
		private readonly Stopwatch clock = Stopwatch.StartNew();
		private readonly List<Channel> channels = new List<Channel>();
		private uint bufferLength = 1024;
		private int numBuffers = 4;
		private bool released;

		internal long Now
		{
			// This clock moves on continuously with real time, unlike FMOD's DSP clock, which
			// steps by one mix buffer at a time. setDSPBufferSize therefore changes nothing here
			// but what getDSPBufferSize reports.
			get { return clock.ElapsedTicks * Rate / Stopwatch.Frequency; }
		}

		public RESULT getVersion(ref uint version)
		{
			// A fixed number is reported here, not the version of any loaded FMOD library.
			version = 0x44427;
			return RESULT.OK;
		}

		public RESULT getDSPBufferSize(ref uint bufferlength, ref int numbuffers)
		{
			bufferlength = bufferLength;
			numbuffers = numBuffers;
			return RESULT.OK;
		}

		public RESULT setDSPBufferSize(uint bufferlength, int numbuffers)
		{
			bufferLength = bufferlength;
			numBuffers = numbuffers;
			return RESULT.OK;
		}

		public RESULT init(int maxchannels, INITFLAGS flags, IntPtr extradriverdata)
		{
			// maxchannels and flags are ignored here, so playSound can open any number of
			// channels, unlike FMOD, where maxchannels caps them.
			return released ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
		}

		public RESULT getSoftwareFormat(ref int samplerate, ref SOUND_FORMAT format, ref int numoutputchannels, ref int maxinputchannels, ref DSP_RESAMPLER resamplemethod, ref int bits)
		{
			samplerate = Rate;
			format = SOUND_FORMAT.PCM16;
			numoutputchannels = 2;
			maxinputchannels = 6;
			resamplemethod = DSP_RESAMPLER.LINEAR;
			bits = 16;
			return RESULT.OK;
		}

		public RESULT getDSPClock(ref uint hi, ref uint lo)
		{
			long now = Now;
			hi = (uint)(now >> 32);
			lo = (uint)now;
			return RESULT.OK;
		}

		public RESULT createSound(string name, MODE mode, ref Sound sound)
		{
			return createStream(name, mode, ref sound);
		}

		public RESULT createStream(string name, MODE mode, ref Sound sound)
		{
			if (released)
				return RESULT.ERR_INVALID_HANDLE;
			if (!File.Exists(name))
				return RESULT.ERR_FILE_NOTFOUND;
			// Only RIFF WAVE files are accepted in this stub; FMOD also opens other formats, such
			// as MP3 or Ogg Vorbis.
			long lengthMs = WavLengthMs(name);
			if (lengthMs < 0)
				return RESULT.ERR_FORMAT;
			sound = new Sound { Name = Path.GetFileName(name), LengthMs = lengthMs, Loop = (mode & MODE.LOOP_NORMAL) != 0 };
			return RESULT.OK;
		}

		public RESULT createStream(string name, MODE mode, ref CREATESOUNDEXINFO exinfo, ref Sound sound)
		{
			if ((mode & MODE.OPENUSER) == 0)
				return createStream(name, mode, ref sound);
			sound = new Sound { SubSounds = new Sound[exinfo.numsubsounds] };
			return RESULT.OK;
		}

		public RESULT playSound(CHANNELINDEX channelid, Sound sound, bool paused, ref Channel channel)
		{
			if (released || sound == null || sound.Released)
				return RESULT.ERR_INVALID_HANDLE;
			channel = new Channel(this, sound, paused);
			channels.Add(channel);
			Console.Error.WriteLine("FMOD: plays " + sound.PlayName);
			return RESULT.OK;
		}

		public RESULT update()
		{
			if (released)
				return RESULT.ERR_INVALID_HANDLE;
			foreach (Channel channel in channels.ToList())
			{
				if (!channel.Valid)
				{
					channels.Remove(channel);
				}
				else if (channel.Done)
				{
					channels.Remove(channel);
					channel.RaiseEnd();
				}
			}
			return RESULT.OK;
		}

		public RESULT close()
		{
			// Nothing is shut down in this stub, so channels keep playing and the system stays
			// usable, unlike FMOD, which closes its output here.
			return RESULT.OK;
		}

		public RESULT release()
		{
			released = true;
			channels.ForEach(channel => channel.Stopped = true);
			return RESULT.OK;
		}

		/// <summary>Length in milliseconds of a RIFF WAVE file, or -1 when the file is no WAV.</summary>
		private static long WavLengthMs(string path)
		{
			using (var reader = new BinaryReader(File.OpenRead(path)))
			{
				if (reader.BaseStream.Length < 12 || new string(reader.ReadChars(4)) != "RIFF")
					return -1;
				reader.ReadInt32();
				if (new string(reader.ReadChars(4)) != "WAVE")
					return -1;
				long byteRate = 0;
				while (reader.BaseStream.Length - reader.BaseStream.Position >= 8)
				{
					string id = new string(reader.ReadChars(4));
					uint size = reader.ReadUInt32();
					if (id == "fmt ")
					{
						reader.ReadBytes(8);
						byteRate = reader.ReadUInt32();
						reader.BaseStream.Seek(size - 12, SeekOrigin.Current);
					}
					else if (id == "data")
					{
						return byteRate > 0 ? size * 1000L / byteRate : -1;
					}
					else
					{
						reader.BaseStream.Seek(size + (size & 1), SeekOrigin.Current);
					}
				}
				return -1;
			}
		}
	}

	public class Sound
	{
		internal string Name;
		internal long LengthMs;
		internal bool Loop;
		internal bool Released;
		internal Sound[] SubSounds;
		private int[] sentence;

		/// <summary>A sentence lasts as long as its subsounds in sentence order.</summary>
		internal long PlayLengthMs
		{
			get { return sentence == null ? LengthMs : sentence.Sum(index => SubSounds[index].LengthMs); }
		}

		internal string PlayName
		{
			get { return sentence == null ? Name : string.Join(" ", sentence.Select(index => SubSounds[index].Name)); }
		}

		public RESULT setSubSound(int index, Sound subsound)
		{
			if (Released || SubSounds == null || index < 0 || index >= SubSounds.Length)
				return RESULT.ERR_INVALID_HANDLE;
			SubSounds[index] = subsound;
			return RESULT.OK;
		}

		public RESULT setSubSoundSentence(int[] subsoundlist, int numsubsounds)
		{
			if (Released || SubSounds == null || subsoundlist.Take(numsubsounds).Any(index => SubSounds[index] == null))
				return RESULT.ERR_INVALID_HANDLE;
			sentence = subsoundlist.Take(numsubsounds).ToArray();
			return RESULT.OK;
		}

		public RESULT release()
		{
			if (Released)
				return RESULT.ERR_INVALID_HANDLE;
			Released = true;
			return RESULT.OK;
		}
	}

	public class Channel
	{
		private readonly System system;
		private readonly Sound sound;
		private bool paused;
		private bool loop;
		private long startClock;
		private long lastClock;
		private long played;
		private long endDelayMs;
		private CHANNEL_CALLBACK callback;

		internal Channel(System system, Sound sound, bool paused)
		{
			this.system = system;
			this.sound = sound;
			this.paused = paused;
			loop = sound.Loop;
			startClock = lastClock = system.Now;
		}

		internal bool Stopped;

		internal bool Valid
		{
			get { return !Stopped && !sound.Released; }
		}

		/// <summary>Counts the samples played since the last call: only unpaused time after the start.</summary>
		private void Advance()
		{
			long now = system.Now;
			long from = Math.Max(lastClock, startClock);
			if (!paused && now > from)
				played += now - from;
			lastClock = now;
		}

		/// <summary>True once the channel has played its whole length; a looping one never has.</summary>
		internal bool Done
		{
			get
			{
				Advance();
				return !loop && played >= (sound.PlayLengthMs + endDelayMs) * System.Rate / 1000;
			}
		}

		internal void RaiseEnd()
		{
			if (callback != null)
				callback(IntPtr.Zero, CHANNEL_CALLBACKTYPE.END, IntPtr.Zero, IntPtr.Zero);
		}

		public RESULT isPlaying(ref bool isplaying)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			isplaying = !Done;
			return RESULT.OK;
		}

		public RESULT getPaused(ref bool paused)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			paused = this.paused;
			return RESULT.OK;
		}

		public RESULT setPaused(bool paused)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			Advance();
			this.paused = paused;
			return RESULT.OK;
		}

		public RESULT stop()
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			Stopped = true;
			return RESULT.OK;
		}

		public RESULT setMode(MODE mode)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			loop = (mode & MODE.LOOP_NORMAL) != 0;
			return RESULT.OK;
		}

		public RESULT setCallback(CHANNEL_CALLBACK callback)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			this.callback = callback;
			return RESULT.OK;
		}

		public RESULT setDelay(DELAYTYPE delaytype, uint delayhi, uint delaylo)
		{
			if (!Valid)
				return RESULT.ERR_INVALID_HANDLE;
			Advance();
			if (delaytype == DELAYTYPE.DSPCLOCK_START)
				startClock = ((long)delayhi << 32) | delaylo;
			else
				endDelayMs = delayhi;
			return RESULT.OK;
		}

		public RESULT setVolume(float volume)
		{
			// The volume is not kept in this stub, unlike FMOD, where it scales the channel's
			// output.
			return Valid ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}
	}
}
