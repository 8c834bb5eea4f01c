/*
 * Drives the hearing exercises through one FMOD Ex system with three independent playback groups:
 * a looping rainbow tune, a single foreground word over looping background noise, and a sentence
 * built from several clips played back to back. Each group keeps its own sound and channel fields,
 * so starting one releases only that group's earlier sounds. Channels are started paused, fitted
 * with callbacks, delays and volume, then unpaused. The finished events come from FMOD end
 * callbacks, which FMOD Ex runs inside System::update, so SystemUpdate must be called regularly
 * for them to be raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace HearCoachAudio
{
	/// <summary>
	/// Interface for audio player
	/// </summary>
	public interface IHearCoachAudioPlayer : IDisposable
	{
		/// <summary>
		/// Occurs when a sound finishes playing.
		/// </summary>
		event EventHandler PlaySoundFinished;

		/// <summary>
		/// Occurs when all sounds in a sentence finish playing.
		/// </summary>
		event EventHandler PlaySoundsFinished;

		/// <summary>
		/// Initialize audio player
		/// </summary>
		void Initialize();

		/// <summary>
		/// Play rainbow sound on loop
		/// </summary>
		/// <param name="fileName">The rainbow sound file</param>
		void PlayRainbowSound(string fileName);

		/// <summary>
		/// Stop playing rainbow sound
		/// </summary>
		void StopRainbowSound();

		/// <summary>
		/// Play sound with noise as background
		/// </summary>
		/// <param name="backgroundFileName">Background noise file</param>
		/// <param name="foregroundFileName">File to play</param>
		/// <param name="backgroundNoiseLevel">Background noise level in DB</param>
		/// <param name="isBackgroundNoisePlaying">Is background noise enabled</param>
		void PlaySound(string backgroundFileName, string foregroundFileName, float backgroundNoiseLevel, bool isBackgroundNoisePlaying);

		/// <summary>
		/// Mute background sound
		/// </summary>
		void MuteBackgroundSound();

		/// <summary>
		/// Pause sound being played
		/// </summary>
		void PauseSound();

		/// <summary>
		/// Resume playing sound.  Do nothing if no pause occurred.
		/// </summary>
		void ResumeSound();

		/// <summary>
		/// Stop playing sound
		/// </summary>
		void StopSound();

		/// <summary>
		/// Play list of foreground sound files
		/// </summary>
		/// <param name="fileNames">List of file names</param>
		void PlaySounds(IList<string> fileNames);

		/// <summary>
		/// Pause playing of sounds
		/// </summary>
		void PauseSounds();

		/// <summary>
		/// Resume playing of sounds.  Do nothing if no pause occurred.
		/// </summary>
		void ResumeSounds();

		/// <summary>
		/// Stop playing of sounds.
		/// </summary>
		void StopSounds();

		/// <summary>
		/// Do FMOD system update.  Should be called once per frame.
		/// </summary>
		void SystemUpdate();
	}


	/// <summary>
	/// Play audio using FMOD API
	/// </summary>
	public class HearCoachAudioPlayer : IHearCoachAudioPlayer, IDisposable
	{
		#region Constants ////////////////////////////////////////////////////////////////////////

		const int FOREGROUND_START_DELAY = 1100;

		//Length of delay in milliseconds
		const int FOREGROUND_END_DELAY = 500;

		/// <summary>
		/// Base level that the requested noise level is added to before it is converted to a
		/// volume; with a noise level of 0 the converter maps 80 dB to 0.26.
		/// </summary>
		const float DefaultLevelDb = 80.0f; // 94 is full volume

		#endregion

		#region Instance variables ///////////////////////////////////////////////////////////

		private FMOD.System system;

		/// <summary>
		/// The rainbow stream and its channel; PlayRainbowSound replaces the stream and
		/// StopRainbowSound releases it, so at most one exists.
		/// </summary>
		private FMOD.Sound rainbowSound;
		private FMOD.Channel rainbowChannel;

		//Primary sound buffer
		private FMOD.Sound foregroundSound;
		private FMOD.Channel foregroundChannel;

		//Secondary sound buffer
		private FMOD.Sound backgroundSound;
		private FMOD.Channel backgroundChannel;

		/// <summary>
		/// Sentence playback: a user-created parent stream whose subsounds are the streams in
		/// foregroundSounds, played on one channel. StopSounds releases both the parent and the
		/// subsounds.
		/// </summary>
		private FMOD.Sound foregroundSoundsParent;
		private FMOD.Channel foregroundSoundsChannel;
		private List<FMOD.Sound> foregroundSounds;
	
		/// <summary>
		/// The delegates are kept in fields because FMOD holds only a native pointer to them. A
		/// delegate referenced only by a local could be garbage collected while FMOD still calls
		/// it.
		/// </summary>
		private FMOD.CHANNEL_CALLBACK foregroundSoundCallback;
		private FMOD.CHANNEL_CALLBACK foregroundSoundsCallback;

		/// <summary>
		/// Shared by the single-word path and the sentence path. It starts true and is set
		/// unconditionally by each play, pause, resume and stop call, even when no channel was
		/// touched.
		/// </summary>
		private bool isPaused = true;


		#endregion

		#region Public/protected methods ///////////////////////////////////////////////////////////

		/// <summary>
		/// Occurs when a sound finishes playing.
		/// </summary>
		public event EventHandler PlaySoundFinished;

		/// <summary>
		/// Occurs when all sounds in a sentence finish playing.
		/// </summary>
		public event EventHandler PlaySoundsFinished;

		/// <summary>
		/// Returns true if sounds are both currently paused
		/// </summary>
		public bool IsPaused
		{
			get { return this.isPaused; }
		}

		/// <summary>
		/// Raises the PlaySoundFinished event.
		/// </summary>
		protected virtual void OnPlaySoundFinished()
		{
			if (PlaySoundFinished != null)
			{
				//Send the message to the event using EventArgs
				PlaySoundFinished(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the PlaySoundsFinished event.
		/// </summary>
		protected virtual void OnPlaySoundsFinished()
		{
			if (PlaySoundsFinished != null)
			{ 
				//Send the message to the event using EventArgs
				PlaySoundsFinished(this, EventArgs.Empty);
			}
		}


		/// <summary>
		/// Play rainbow sound on loop
		/// </summary>
		/// <param name="fileName">The rainbow sound file</param>
		public void PlayRainbowSound(string fileName)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			// Releasing the previous stream first means a second call swaps the tune instead of
			// layering a second one over it.
			if (rainbowSound != null)
			{
				result = rainbowSound.release();
				ERRCHECK(result);
			}

			// The tune is streamed from the file; looping is switched on through the channel once
			// playSound has created it.
			result = system.createStream(fileName, FMOD.MODE.SOFTWARE, ref rainbowSound);
			ERRCHECK(result);

			result = system.playSound(FMOD.CHANNELINDEX.FREE, rainbowSound, false, ref rainbowChannel);

			result = rainbowChannel.setMode(FMOD.MODE.LOOP_NORMAL);
			ERRCHECK(result);
		}

		/// <summary>
		/// Stop playing rainbow sound
		/// </summary>
		public void StopRainbowSound()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			if (rainbowSound == null)
				return;

			// Releasing the sound also stops its channel. Nulling the field lets a repeat call
			// return early and lets PlayRainbowSound skip the release.
			FMOD.RESULT result = rainbowSound.release();
			ERRCHECK(result);

			rainbowSound = null;
		}

		/// <summary>
		/// Called after sound is done playing
		/// </summary>
		private FMOD.RESULT ForegroundSoundCallback(IntPtr channelRaw, FMOD.CHANNEL_CALLBACKTYPE callbackType, IntPtr cd1, IntPtr cd2)
		{
			FMOD.RESULT result = FMOD.RESULT.OK;

			// FMOD calls this for several callback kinds on the channel; only END raises
			// PlaySoundFinished, and returning OK reports that the callback succeeded.
			if (callbackType == FMOD.CHANNEL_CALLBACKTYPE.END)
			{
				// report done here
				OnPlaySoundFinished();
			}

			return result;
		}

		/// <summary>
		/// Called after sound is done playing
		/// </summary>
		private FMOD.RESULT ForegroundSoundsCallback(IntPtr channelRaw, FMOD.CHANNEL_CALLBACKTYPE callbackType, IntPtr cd1, IntPtr cd2)
		{
			FMOD.RESULT result = FMOD.RESULT.OK;

			// Same filtering as ForegroundSoundCallback, but here END means the sentence's last
			// subsound has finished, so PlaySoundsFinished is raised once per PlaySounds call.
			if (callbackType == FMOD.CHANNEL_CALLBACKTYPE.END)
			{
				// report done here
				OnPlaySoundsFinished();
			}
			return result;
		}

		/// <summary>
		/// Play sound with noise as background
		/// </summary>
		/// <param name="backgroundFileName">Background noise file</param>
		/// <param name="foregroundFileName">File to play</param>
		/// <param name="backgroundNoiseLevel">Background noise in DB</param>
		/// <param name="isBackgroundNoisePlaying">Is background noise enabled</param>
		public void PlaySound(string backgroundFileName, string foregroundFileName, float backgroundNoiseLevel, bool isBackgroundNoisePlaying)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;

			// On later calls the existing noise stream and backgroundChannel are reused, so
			// backgroundFileName is ignored until StopSound clears backgroundSound.
			if (backgroundSound == null) // if background sound was stopped, just get a new one, since it is very short
			{
				result = system.createStream(backgroundFileName, FMOD.MODE.SOFTWARE | FMOD.MODE.LOOP_NORMAL, ref backgroundSound);
				ERRCHECK(result);

				// Started paused so nothing is heard until the volume below has been applied.
				result = system.playSound(FMOD.CHANNELINDEX.FREE, backgroundSound, true, ref backgroundChannel);
				ERRCHECK(result);
			}

			// Releasing the previous word also stops it if it is still playing, so only one
			// foreground word exists at a time.
			if (foregroundSound != null)
			{
				result = foregroundSound.release();
				ERRCHECK(result);
			}

			// The word is loaded fully rather than streamed like the noise. Its channel starts
			// paused so the callback and delays are attached before any audio plays.
			result = system.createSound(foregroundFileName, FMOD.MODE.SOFTWARE, ref foregroundSound);
			ERRCHECK(result);
			result = system.playSound(FMOD.CHANNELINDEX.FREE, foregroundSound, true, ref foregroundChannel);
			ERRCHECK(result);

			foregroundSoundCallback = ForegroundSoundCallback;
			result = foregroundChannel.setCallback(foregroundSoundCallback);
			ERRCHECK(result);

			uint currentDSPClockHigh = 0;
			uint currentDSPClockLow = 0;

			// The DSP clock counts mixer output samples as a 64-bit value split into high and low
			// 32-bit words.
			result = system.getDSPClock(ref currentDSPClockHigh, ref currentDSPClockLow);
			ERRCHECK(result);

			// add a one second delay from the current time

			// we use an FMOD utility function for this since timesamples require
			// 64 bit math which requires special kind of addition
			int deviceRate = 0;
			FMOD.SOUND_FORMAT format = 0;
			int channels = 0;
			int bits = 0;
			FMOD.DSP_RESAMPLER resampler = FMOD.DSP_RESAMPLER.LINEAR;
			int latency = 0;

			// Only deviceRate is used: the mixer's samples per second, so that many samples make
			// one second.
			result = system.getSoftwareFormat(ref deviceRate, ref format, ref channels, ref bits, ref resampler, ref latency);

			uint delayInTimeSamplesHigh = 0;
			// Example: at a 44100 Hz mixer with the clock at high 0, low 1,000,000, the start
			// becomes low 1,044,100; a sum past 2^32 carries into the high word.
			uint delayInTimeSamplesLow = (uint)deviceRate; // one second in timesamples

			FMOD.DELAYTYPE_UTILITY.FMOD_64BIT_ADD(ref delayInTimeSamplesHigh, ref delayInTimeSamplesLow, currentDSPClockHigh, currentDSPClockLow);

			// DSPCLOCK_START holds the word back until the clock reaches that sample, so the word
			// starts about one second after the noise.
			result = foregroundChannel.setDelay(FMOD.DELAYTYPE.DSPCLOCK_START, delayInTimeSamplesHigh, delayInTimeSamplesLow);
			ERRCHECK(result);

			// END_MS keeps the channel alive FOREGROUND_END_DELAY ms past the end of the word, so
			// the END callback and PlaySoundFinished arrive that much later.
			result = foregroundChannel.setDelay(FMOD.DELAYTYPE.END_MS, FOREGROUND_END_DELAY, 0);
			ERRCHECK(result);

			// The noise level is an offset from DefaultLevelDb. For example, -8 gives 72 dB, an
			// exact table entry, so the volume is 0.1; 0 gives 80 dB, interpolated to 0.26.
			float volume = DecibelToVolumeConverter.ConvertDecibelsToVolumeLevel(DefaultLevelDb + backgroundNoiseLevel);
			// When noise is disabled it still plays, but silently, so the next call can turn it
			// back up without recreating the stream.
			if (!isBackgroundNoisePlaying)
				volume = 0.0f;

			result = backgroundChannel.setVolume(volume);
			ERRCHECK(result);

			// The noise is unpaused before the word; the word's own start delay keeps it about a
			// second behind.
			result = backgroundChannel.setPaused(false);
			ERRCHECK(result);

			result = foregroundChannel.setPaused(false);
			ERRCHECK(result);

			this.isPaused = false;
		}

		/// <summary>
		/// Mute background sound
		/// </summary>
		public void MuteBackgroundSound()
		{
			// Silences the noise without pausing or releasing it; the next PlaySound sets the
			// volume again from its arguments. Before any PlaySound there is no channel, and after
			// StopSound its stale handle's ERR_INVALID_HANDLE is skipped, as in PauseSound.
			FMOD.RESULT result;

			if (backgroundChannel != null)
			{
				result = backgroundChannel.setVolume(0);
				if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
					ERRCHECK(result);
			}

		}

		/// <summary>
		/// Pause sound being played
		/// </summary>
		public void PauseSound()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			bool isPlaying = false;

			// Each channel is checked separately. FMOD returns ERR_INVALID_HANDLE for a channel
			// that has ended or been reused, and that result is skipped rather than thrown, so
			// pausing after the word has finished does nothing to that channel.
			if (backgroundChannel != null)
			{
				result = backgroundChannel.isPlaying(ref isPlaying);
				if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
				{
					ERRCHECK(result);

					// Only channels that are still playing get paused, but the flag below is set
					// to true either way.
					if (isPlaying)
					{
						result = backgroundChannel.setPaused(true);
						ERRCHECK(result);
					}
				}
			}

			if (foregroundChannel != null)
			{
				result = foregroundChannel.isPlaying(ref isPlaying);
				if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
				{
					ERRCHECK(result);

					if (isPlaying)
					{
						result = foregroundChannel.setPaused(true);
						ERRCHECK(result);
					}
				}
			}

			this.isPaused = true;
		}

		/// <summary>
		/// Unpause sound
		/// </summary>
		public void ResumeSound()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			// This local shadows the field, which is why the field is set through this.isPaused at
			// the end.
			bool isPaused = false;


			if (backgroundChannel != null)
			{
				result = backgroundChannel.getPaused(ref isPaused);
				if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
				{
					ERRCHECK(result);

					// Only channels that FMOD reports as paused are unpaused, so resuming without
					// a prior pause leaves playback as it is.
					if (isPaused)
					{
						result = backgroundChannel.setPaused(false);
						ERRCHECK(result);
					}
				}
			}

			if (foregroundChannel != null)
			{
				result = foregroundChannel.getPaused(ref isPaused);
				if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
				{
					ERRCHECK(result);

					if (isPaused)
					{
						result = foregroundChannel.setPaused(false);
						ERRCHECK(result);
					}
				}
			}

			this.isPaused = false;
		}

		/// <summary>
		/// Stop playing sound
		/// </summary>
		public void StopSound()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;

			// Releasing both sounds stops their channels, while the rainbow tune is untouched. The
			// channel fields keep their old handles, which Pause and Resume pass over through the
			// ERR_INVALID_HANDLE check.
			if (backgroundSound != null)
			{
				result = backgroundSound.release();
				ERRCHECK(result);
				backgroundSound = null; 
			}
			if (foregroundSound != null)
			{
				result = foregroundSound.release();
				ERRCHECK(result);
				foregroundSound = null;
			}

			this.isPaused = true;
		}

		/// <summary>
		/// Play sound with noise as background
		/// </summary>
		/// <param name="fileNames">List of file names</param>
		public void PlaySounds(IList<string> fileNames)
		{
			if (system == null)
				throw new Exception("Not initialized.");

			if (fileNames == null)
				throw new ArgumentNullException("fileNames");

			FMOD.RESULT result;
			FMOD.CREATESOUNDEXINFO soundInfo = new FMOD.CREATESOUNDEXINFO();

			// Releases any previous sentence first, so its subsounds and parent are freed before
			// the fields are overwritten.
			StopSounds();	// will stop foreground sounds if any are playing.

			foregroundSounds = new List<FMOD.Sound>(fileNames.Count);

			foregroundSoundsParent = new FMOD.Sound();
			
			// The parent is an OPENUSER stream that holds no audio of its own. cbsize must be the
			// marshalled struct size, and numsubsounds reserves one slot per file; for example,
			// three files give slots 0, 1 and 2.
			soundInfo.cbsize = Marshal.SizeOf(soundInfo);
			soundInfo.defaultfrequency = 22050;
			soundInfo.numsubsounds = fileNames.Count;
			soundInfo.numchannels = 1;
			soundInfo.format = FMOD.SOUND_FORMAT.PCM16;

			// create a sound to hold our nice subsounds
			result = system.createStream(String.Empty, FMOD.MODE.OPENUSER, ref soundInfo, ref foregroundSoundsParent);
			ERRCHECK(result);


			List<Int32> subSoundList = new List<int>(fileNames.Count);
			foreach (string fileName in fileNames)
			{
				FMOD.Sound foregroundSound = null;

				// load in and add each sound as a subsound
				result = system.createStream(fileName, FMOD.MODE.SOFTWARE, ref foregroundSound);
				ERRCHECK(result);

				foregroundSounds.Add(foregroundSound);

				int lastFileIndex = foregroundSounds.Count - 1;

				result = foregroundSoundsParent.setSubSound(lastFileIndex, foregroundSounds[lastFileIndex]);
				ERRCHECK(result);

				// subSoundList ends up as 0 to Count-1, so the sentence plays the clips in the
				// order they were given.
				subSoundList.Add(lastFileIndex);
			}

			// The sentence makes the parent play its subsounds back to back as one sound on a
			// single channel.
			result = foregroundSoundsParent.setSubSoundSentence(subSoundList.ToArray(), subSoundList.Count);
			ERRCHECK(result);

			foregroundSoundsCallback = ForegroundSoundsCallback;

			// play the parent sound
			result = system.playSound(FMOD.CHANNELINDEX.FREE, foregroundSoundsParent, true, ref foregroundSoundsChannel);
			// The parent is started paused so the callback is attached before any audio plays.
			ERRCHECK(result);

			result = foregroundSoundsChannel.setCallback(foregroundSoundsCallback);
			ERRCHECK(result);

			result = foregroundSoundsChannel.setPaused(false);
			ERRCHECK(result);

			this.isPaused = false;
		}

		/// <summary>
		/// Pause playing sound
		/// </summary>
		public void PauseSounds()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			bool isPlaying = false;

			// Requires PlaySounds to have run once so that foregroundSoundsChannel exists. An
			// ended sentence's ERR_INVALID_HANDLE is skipped, and the flag is still set to true.
			result = foregroundSoundsChannel.isPlaying(ref isPlaying);
			if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
			{
				ERRCHECK(result);

				if (isPlaying)
				{
					result = foregroundSoundsChannel.setPaused(true);
					ERRCHECK(result);
				}
			}
			this.isPaused = true;
		}

		/// <summary>
		/// Resume playing sound
		/// </summary>
		public void ResumeSounds()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			bool isPaused = false;


			// As in ResumeSound, the local isPaused shadows the field, and only a channel that
			// FMOD reports as paused is unpaused.
			result = foregroundSoundsChannel.getPaused(ref isPaused);
			if (result != FMOD.RESULT.ERR_INVALID_HANDLE)
			{
				ERRCHECK(result);

				if (isPaused)
				{
					result = foregroundSoundsChannel.setPaused(false);
					ERRCHECK(result);
				}
			}
			this.isPaused = false;
		}

		/// <summary>
		/// Stop playing sound
		/// </summary>
		public void StopSounds()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			FMOD.RESULT result;
			
			// release individual subsounds
			if (foregroundSounds != null)
			{
				// Each subsound is released before the parent container. Both fields are nulled,
				// so a second call only resets the flag.
				foreach (FMOD.Sound ent in foregroundSounds)
				{
					result = ent.release();
					ERRCHECK(result);
				}
				foregroundSounds = null;
			}

			// release indivudal parent/container sound
			if (foregroundSoundsParent != null)
			{
				result = foregroundSoundsParent.release();
				ERRCHECK(result);
				foregroundSoundsParent = null;
			}
			this.isPaused = true;
		}

		/// <summary>
		/// Initialize audio player
		/// </summary>
		public void Initialize()
		{
			uint version = 0;
			FMOD.RESULT result;

			uint defaultBufferSizeInSamples = 0;
			int defaultNumBuffers = 0;
			int newNumBuffers;

			result = FMOD.Factory.System_Create(ref system);
			ERRCHECK(result);

			result = system.getVersion(ref version);
			ERRCHECK(result);

			if (version < 0x44427)
			{
				throw new Exception("Error!  You are using an old version of FMOD " + version.ToString("X") + ".  This program requires " + 0x44427.ToString("X") + ".");
			}

			// Reads the default mixer buffer layout so that only the buffer count changes: for
			// example, a default of 4 buffers becomes 8 of the same size, doubling the audio the
			// mixer holds.
			result = system.getDSPBufferSize(ref defaultBufferSizeInSamples, ref defaultNumBuffers);
			ERRCHECK(result);

			newNumBuffers = 2 * defaultNumBuffers;

			// FMOD only accepts setDSPBufferSize before init, so this step must come before
			// system.init.
			result = system.setDSPBufferSize(defaultBufferSizeInSamples, newNumBuffers);
			ERRCHECK(result);

			// Opens output with up to 32 channels and default flags.
			result = system.init(32, FMOD.INITFLAGS.NORMAL, (IntPtr)null);
			ERRCHECK(result);
		}

		/// <summary>
		/// Do FMOD system update.  Should be called once per frame.
		/// </summary>
		public void SystemUpdate()
		{
			if (system == null)
				throw new Exception("Not initialized.");

			//this updates the sounds api. you should call this once per frame!
			FMOD.RESULT result = system.update();
			ERRCHECK(result);
		}

		#endregion

		#region IDisposable Members /////////////////////////////////////////////////////////////////


		/// <summary>
		/// Cleanup
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleanup
		/// </summary>
		/// <param name="disposing">Is disposing</param>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the explicit Dispose path shuts FMOD down; close stops output before
				// release frees the system.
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
		/// Check for errors
		/// </summary>
		/// <param name="result">Result to check</param>
		private void ERRCHECK(FMOD.RESULT result)
		{
			// Any non-OK result throws an Exception whose message names the result, the same
			// conversion FMODAudioPlayer uses.
			if (result != FMOD.RESULT.OK)
			{
				throw new Exception(String.Format("FMOD ERROR - {0}", result));
			}
		}

		#endregion

	}
}
