/*
 * Runs the Word Target game's audio on top of the shared GameController. One target word is played
 * over a background noise file, chosen per level from a JSON array, at the game state's noise
 * level. The background is muted once the word finishes. The game uses the player's single-sound
 * event and its pause and resume calls, where the Repeater controller uses the list versions.
 */
using System;
using System.Json;

using System.Runtime.CompilerServices;

using Messaging;
using HearCoachAudio;

namespace HearCoachLogic
{
    public class WordTargetController : GameController
    {
        private string _backgroundNoiseMappingsJson;

        public WordTargetController(IGameBoard gameBoard, IGameTimer gameTimer, GameState gameState, IGameUserInterface ui, IHearCoachAudioPlayer audioPlayer, string backgroundNoiseMappingsJson, Func<string, string, string> filePathHelper, IScoresManager scoresManager, IPlayer player, Action startPlayingAudioCallback) : base(gameBoard, gameTimer, gameState, ui, audioPlayer, filePathHelper, scoresManager, player)
        {
            // Subscribes to the single-sound PlaySoundFinished event, which matches the PauseSound
            // and ResumeSound calls below; DisposeResources removes it.
            _audioPlayer.PlaySoundFinished += PlayAudioFinishedHandler;
            _audioPlayer.Initialize();
            _backgroundNoiseMappingsJson = backgroundNoiseMappingsJson;
            StartPlayingAudioCallback = startPlayingAudioCallback;
        }

        protected override void DisposeResources()
        {
            _audioPlayer.PlaySoundFinished -= PlayAudioFinishedHandler;
            base.DisposeResources();
        }

        protected override void PauseAudio()
        {
            _audioPlayer.PauseSound();
        }

        protected override void ResumeAudio()
        {
            _audioPlayer.ResumeSound();
        }

        protected override void StartPlayingAudio()
        {
            // Only the first answer word is played, even if the board holds more.
            string soundFilePath = _filePathHelper(GetAudioPrefix() + GameBoard.AnswerWordList[0], "wav");
            
            //Configurable mapping of level to backgroundNoiseFile
            JsonValue json = JsonValue.Parse(_backgroundNoiseMappingsJson);
            // The mapping JSON is parsed again on every start, and the array is indexed by
            // CurrentLevel-1. Level 1 takes element 0 and level 3 takes element 2, and that
            // element is used as a file name without its extension.
            string noiseFile = json[GameState.CurrentLevel-1];

            string backgroundSoundFilePath = _filePathHelper(noiseFile, "wav");

            // The noise level is narrowed to float for the player, and ShouldPlayBackgroundNoise
            // decides whether the background file is heard at all.
            _audioPlayer.PlaySound(backgroundSoundFilePath, soundFilePath, (float)GameState.CurrentNoiseLevel, GameState.ShouldPlayBackgroundNoise);

            if (StartPlayingAudioCallback != null)
            {
                StartPlayingAudioCallback();
            }
        }

        protected override bool UseFemaleVoice()
        {
            return false;
        }

        protected override void OnGameStarted()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDTARGET_GAME_STARTED, this, null);
        }

        protected override void OnGameCompleted()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDTARGET_GAME_COMPLETED, this, null);
        }

        protected override void OnGameQuit()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDTARGET_GAME_QUIT, this, null);
        }

		/// <summary>
		/// The base handler runs first and the background is muted afterwards, so the noise never
		/// outlasts the word.
		/// </summary>
		protected override void PlayAudioFinishedHandler(object sender, EventArgs e)
		{
			base.PlayAudioFinishedHandler(sender, e);
			_audioPlayer.MuteBackgroundSound();
		}      
    }
}
