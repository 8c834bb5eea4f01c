namespace HearCoachAudio
{
	/// <summary>
	/// Interface for basic audio player
	/// </summary>
	public interface IAudioPlayer
	{
		/// <summary>
		/// Initialize audio player
		/// </summary>
		void Initialize();

		/// <summary>
		/// Load a sound
		/// </summary>
		/// <param name="fileName">The sound file</param>
		/// <returns>A handle to the loaded sound</returns>
		uint LoadSound(string fileName);

		/// <summary>
		/// Play a sound
		/// </summary>
		/// <param name="soundHandle">Handle to sound</param>
		/// <returns>A handle to the channel for the sound</returns>
		uint Play(uint soundHandle);

		/// <summary>
		/// Pause sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to pause</param>
		void Pause(uint channelHandle);

		/// <summary>
		/// Unpause a sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to unpause</param>
		void Unpause(uint channelHandle);

		/// <summary>
		/// Stop playing a sound
		/// </summary>
		/// <param name="channelHandle">Handle to the channel of the sound to stop</param>
		void Stop(uint channelHandle);
	}

}
