/*
 * Exercises the game's audio code: the decibel-to-volume table, a channel-level player whose Play
 * hands out handles for Pause, Unpause and Stop, and the higher-level player that raises finished
 * events. The playback tests write short silent WAV files through TestSetup.Wav. They then call
 * SystemUpdate in a loop through Pump while waiting for those events, and check elapsed-time
 * windows wide enough for the 10 ms polling step. Each test initializes its player first and
 * disposes it last.
 */
using System;
using System.Diagnostics;
using System.Threading;
using HearCoachAudio;
using Xunit;

namespace HearCoach.Tests
{
	public class AudioTests
	{
		[Fact]
		public void DecibelsMapToVolumeThroughTheTable()
		{
			// The third argument makes each comparison exact to four decimal places.
			Assert.Equal(0.1f, DecibelToVolumeConverter.ConvertDecibelsToVolumeLevel(72f), 4);
			Assert.Equal(0.26f, DecibelToVolumeConverter.ConvertDecibelsToVolumeLevel(80f), 4);
			Assert.Equal(0.082f, DecibelToVolumeConverter.ConvertDecibelsToVolumeLevel(68f), 4); // between 52 and 72, nearer 77 than 52
			Assert.Equal(1.2f, DecibelToVolumeConverter.ConvertDecibelsToVolumeLevel(96f), 4);
		}

		[Fact]
		public void HandlePlayerPausesUnpausesAndStopsChannels()
		{
			var player = new FMODAudioPlayer();
			player.Initialize();
			uint sound = player.LoadSound(TestSetup.Wav("handle.wav", 300));

			uint paused = player.Play(sound);
			// The first handle from a fresh player is expected to be 10001.
			Assert.Equal(10001u, paused);
			player.Pause(paused);
			Thread.Sleep(500);
			player.Stop(paused); // still playing while paused, so it is stopped now
			// Assert.Throws matches the exact type, so this stop must throw Exception itself, not
			// a subclass of it.
			Assert.Throws<Exception>(() => player.Stop(paused));

			uint resumed = player.Play(sound);
			player.Pause(resumed);
			player.Unpause(resumed);
			Thread.Sleep(500);
			player.SystemUpdate();
			player.Stop(resumed); // played to its end: nothing left to stop
			// Unlike the stop of the paused channel, a second stop on a channel that ended by
			// itself does not throw.
			player.Stop(resumed);

			Assert.Throws<ArgumentException>(() => player.Play(99));
			Assert.Throws<ArgumentException>(() => player.Pause(99));
			var missing = Assert.Throws<Exception>(() => player.LoadSound(TestSetup.Home + "/missing.wav"));
			Assert.Equal("FMOD ERROR - ERR_FILE_NOTFOUND", missing.Message);
			player.Dispose();
		}

		/// <summary>Calls SystemUpdate every 10 ms, as the game loop does, until done says so or the time runs out.</summary>
		static long Pump(HearCoachAudioPlayer player, int milliseconds, Func<bool> done)
		{
			var watch = Stopwatch.StartNew();
			while (watch.ElapsedMilliseconds < milliseconds && !done())
			{
				player.SystemUpdate();
				Thread.Sleep(10);
			}
			// The time includes the last check of done, so it runs past the event by up to one
			// sleep plus an update; when done is true at once it is near zero.
			return watch.ElapsedMilliseconds;
		}

		[Fact]
		public void WordOverNoiseFinishesAfterItsDelaysAndNotWhilePaused()
		{
			string noise = TestSetup.Wav("noise.wav", 100);
			string word = TestSetup.Wav("word.wav", 200);
			var player = new HearCoachAudioPlayer();
			player.Initialize();
			int finished = 0;
			player.PlaySoundFinished += (sender, e) => finished++;
			player.MuteBackgroundSound(); // no noise yet: nothing to mute

			player.PlaySound(noise, word, 0, true);
			long elapsed = Pump(player, 4000, () => finished > 0);
			Assert.Equal(1, finished);
			Assert.InRange(elapsed, 1650, 2600); // one second of start delay, the word, half a second of end delay

			player.PlaySound(noise, word, -8, false);
			player.PauseSound();
			// Pumping for 2.5 s while paused, far longer than the clip and its delays, must not
			// raise the event.
			Pump(player, 2500, () => finished > 1);
			Assert.Equal(1, finished);
			player.ResumeSound();
			elapsed = Pump(player, 4000, () => finished > 1);
			Assert.Equal(2, finished);
			Assert.InRange(elapsed, 650, 2600);
			// Further pumping after the finish shows the event is raised once per PlaySound.
			Pump(player, 300, () => false);
			Assert.Equal(2, finished);
			player.StopSound();
			player.MuteBackgroundSound(); // the noise was released: nothing to mute
			player.Dispose();
		}

		[Fact]
		public void SentenceFinishesAfterAllItsClips()
		{
			var player = new HearCoachAudioPlayer();
			player.Initialize();
			int finished = 0;
			player.PlaySoundsFinished += (sender, e) => finished++;

			player.PlaySounds(new[] { TestSetup.Wav("one.wav", 200), TestSetup.Wav("two.wav", 300) });
			long elapsed = Pump(player, 3000, () => finished > 0);
			Assert.Equal(1, finished);
			// The two clips last 200 + 300 = 500 ms; the lower bound leaves 20 ms for timer
			// rounding.
			Assert.InRange(elapsed, 480, 1500);

			player.PlaySounds(new[] { TestSetup.Wav("one.wav", 200) });
			player.PauseSounds();
			Pump(player, 600, () => finished > 1);
			Assert.Equal(1, finished);
			player.ResumeSounds();
			Pump(player, 2000, () => finished > 1);
			Assert.Equal(2, finished);
			player.Dispose();
		}
	}
}
