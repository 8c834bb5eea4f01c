/*
 * Runs the Repeater game's audio on top of the shared GameController. All answer words are handed
 * to the player as one list, and the end of that whole list goes to the base class's finish
 * handler. Pause, resume, start, completion and quit are each mapped onto the player's list calls
 * or a Repeater message.
 */
using System;
using System.Linq;

using Messaging;
using HearCoachAudio;

namespace HearCoachLogic
{
    public class RepeaterController : GameController
    {
        public RepeaterController(IGameBoard gameBoard, IGameTimer gameTimer, GameState gameState, IGameUserInterface ui, IHearCoachAudioPlayer audioPlayer, Func<string, string, string> filePathHelper, IScoresManager scoresManager, IPlayer player, Action startPlayingAudioCallback) : base(gameBoard, gameTimer, gameState, ui, audioPlayer, filePathHelper, scoresManager, player)
        {
            // Subscribes to the list-wide PlaySoundsFinished event, so the base handler runs once
            // after the last word rather than after each one. DisposeResources removes this
            // handler again.
            _audioPlayer.PlaySoundsFinished += PlayAudioFinishedHandler;
            _audioPlayer.Initialize();
            StartPlayingAudioCallback = startPlayingAudioCallback;
        }

        protected override void DisposeResources()
        {
            _audioPlayer.PlaySoundsFinished -= PlayAudioFinishedHandler;
            base.DisposeResources();
        }

        protected override void PauseAudio()
        {
            _audioPlayer.PauseSounds();
        }

        protected override void ResumeAudio()
        {
            _audioPlayer.ResumeSounds();
        }

        protected override void StartPlayingAudio()
        {
            // Builds one .wav path per answer word, in the list's order, by passing
            // GetAudioPrefix() plus the word to the path helper.
            _audioPlayer.PlaySounds(GameBoard.AnswerWordList.Select(word => _filePathHelper(GetAudioPrefix() + word, "wav")).ToList());

            // The callback is optional; RepeaterPlayFragment passes null, so this branch is
            // skipped there.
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
            MessageCenter<Message>.Instance.SendMessage(Message.REPEATER_GAME_STARTED, this, null);
        }

        protected override void OnGameCompleted()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.REPEATER_GAME_COMPLETED, this, null);
        }

        protected override void OnGameQuit()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.REPEATER_GAME_QUIT, this, null);
        }
    }
}
