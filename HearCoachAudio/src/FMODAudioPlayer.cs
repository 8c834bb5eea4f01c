/*
 * Wraps an FMOD Ex system behind integer handles, so callers can load, play, pause, resume and
 * stop sounds without holding FMOD objects. Initialize creates and starts the system and builds
 * the two lookup tables, and every other member throws until it has run. LoadSound returns a sound
 * handle. Play turns that into a channel handle, which Pause, Unpause and Stop then act on. Every
 * FMOD result goes through ERRCHECK, so any non-OK result becomes an exception.
 */
using System;
using System.Collections.Generic;

namespace HearCoachAudio
{
	/// <summary>
	/// Play audio using FMOD audio API
	/// </summary>
	public class FMODAudioPlayer : IAudioPlayer, IDisposable
	{

		/// <summary>
		/// Null until Initialize runs; every public method checks it first, and Dispose closes and
		/// releases it.
		/// </summary>
		private FMOD.System system;

		/// <summary>
		/// Loaded sounds and started channels, keyed by the handles handed to callers; entries are
		/// added but never removed, so a handle can still be looked up for the player's whole
		/// lifetime.
		/// </summary>
		private Dictionary<uint, FMOD.Sound> sounds;
		private Dictionary<uint, FMOD.Channel> channels;

		/// <summary>
		/// Sound handles are pre-incremented from 0, so the first is 1. Channel handles start from
		/// 10000, so the first Play returns 10001, which keeps the two ranges apart.
		/// </summary>
		private uint currentHandle;
		private uint currentChannel = 10000;

		/// <summary>
		/// Constructor
		/// </summary>
		public FMODAudioPlayer() { }

		/// <summary>
		/// Intialize the FMOD audio system
		/// </summary>
		public void Initialize()
		{
			uint version = 0;
			FMOD.RESULT result;

			/*
                Create a System object and initialize.
            */
			result = FMOD.Factory.System_Create(ref system);
			ERRCHECK(result);

			result = system.getVersion(ref version);
			ERRCHECK(result);
			
			// Rejects an FMOD library older than the minimum this check requires, before the
			// system is initialized.
			if (version < 0x44427)
			{
				throw new Exception("Error!  You are using an old version of FMOD " + version.ToString("X") + ".  This program requires " + 0x44427.ToString("X") + ".");
			}

			// Opens output with up to 32 channels and default flags; the handle tables are only
			// created after this succeeds.
			result = system.init(32, FMOD.INITFLAGS.NORMAL, (IntPtr)null);
			ERRCHECK(result);

			sounds = new Dictionary<uint, FMOD.Sound>();
			channels = new Dictionary<uint, FMOD.Channel>();
		}

		/// <summary>
		/// Update audio system ... Call once per frame.
		/// </summary>
		public void SystemUpdate()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			//this updates the sounds api. you should call this once per frame!
			FMOD.RESULT result = system.update();
			ERRCHECK(result);
		}

		/// <summary>
		/// Load a sound
		/// </summary>
		/// <param name="fileName">The sound file</param>
		/// <returns>A handle to the loaded sound</returns>
		public uint LoadSound(string fileName)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			FMOD.Sound sound = null;

			// createSound loads the whole file rather than streaming it; a failed load throws
			// here, so the handle counter only advances on success.
			result = system.createSound(fileName, FMOD.MODE.DEFAULT, ref sound);
			ERRCHECK(result);

			currentHandle++;
			sounds.Add(currentHandle, sound);
			return currentHandle;
		}

		/// <summary>
		/// Play a sound
		/// </summary>
		/// <param name="soundHandle">Handle to sound</param>
		/// <returns>A handle to the channel for the sound</returns>
		public uint Play(uint soundHandle)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			FMOD.Sound sound = null;

			if (!sounds.TryGetValue(soundHandle, out sound))
			{
				throw new ArgumentException("soundHandle not found");
			}

			FMOD.Channel channel = null;

			// CHANNELINDEX.FREE lets FMOD pick an unused channel, and paused is false, so playback
			// starts at once.
			result = system.playSound(FMOD.CHANNELINDEX.FREE, sound, false, ref channel);
			ERRCHECK(result);

			currentChannel++;
			channels.Add(currentChannel, channel);
			return currentChannel;
		}

		/// <summary>
		/// Stop playing a sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to stop</param>
		public void Stop(uint channelHandle)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			FMOD.Channel channel = null;

			// An unknown handle throws, while a handle whose sound has already ended is still
			// found.
			if (!channels.TryGetValue(channelHandle, out channel))
			{
				throw new ArgumentException("channelHandle not found");
			}

			bool isPlaying = false;

			result = channel.isPlaying(ref isPlaying);
			ERRCHECK(result);

			// Stop is only issued to a channel that is still playing; the handle stays in the
			// table either way.
			if (isPlaying)
			{
				result = channel.stop();
				ERRCHECK(result);
			}
		}

		/// <summary>
		/// Pause sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to pause</param>
		public void Pause(uint channelHandle)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			FMOD.Channel channel = null;

			if (!channels.TryGetValue(channelHandle, out channel))
			{
				throw new ArgumentException("channelHandle not found");
			}

			bool isPlaying = false;

			result = channel.isPlaying(ref isPlaying);
			ERRCHECK(result);

			// Only a channel that is still playing is paused, so pausing one that has ended does
			// nothing.
			if (isPlaying)
			{
				result = channel.setPaused(true);
				ERRCHECK(result);
			}
		}

		/// <summary>
		/// Unpause a sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to unpause</param>
		public void Unpause(uint channelHandle)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			FMOD.Channel channel = null;

			if (!channels.TryGetValue(channelHandle, out channel))
			{
				throw new ArgumentException("channelHandle not found");
			}

			bool isPaused = false;

			result = channel.getPaused(ref isPaused);
			ERRCHECK(result);

			if (isPaused)
			{
				result = channel.setPaused(false);
				ERRCHECK(result);
			}
		}

		#region IDisposable Members /////////////////////////////////////////////////////////////////

		/// <summary>
		/// Dispose audio system
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Dispose audio system
		/// </summary>
		/// <param name="disposing">Is disposing</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only the explicit Dispose path shuts FMOD down; close stops output before release
			// frees the system, and with disposing false nothing happens.
			if (disposing)
			{
				if (system != null)
				{
					//Shut down
					FMOD.RESULT result;

					result = system.close();
					ERRCHECK(result);

					result = system.release();
					ERRCHECK(result);
				}
			}
		}

		#endregion

		#region private methods /////////////////////////////////////////////////////////////////

		/// <summary>
		/// Check for any errors and throws exception if error found
		/// </summary>
		/// <param name="result">Result to check</param>
		private void ERRCHECK(FMOD.RESULT result)
		{
			// Turns any non-OK result into a plain Exception whose message carries the result's
			// enum name, e.g. "FMOD ERROR - ERR_FILE_NOTFOUND".
			if (result != FMOD.RESULT.OK)
			{
				throw new Exception(String.Format("FMOD ERROR - {0}", result));
			}
		}

		#endregion
	}
}
