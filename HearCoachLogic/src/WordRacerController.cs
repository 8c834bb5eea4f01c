/*
 * Adapts the shared game controller to the word race game: it plays a per-level background noise
 * track together with the round's speech clip, sends started, completed and quit messages through
 * the message center, and mutes the background track once the speech clip finishes. The
 * constructor hooks the audio player's finish event before initialising the player, and
 * DisposeResources unhooks it before the base cleanup runs. The board passed in must be a
 * WordRacerGameBoard, because the constructor casts it to that type and the cast throws for any
 * other board.
 */
using System;
using System.Json;
using HearCoachAudio;
using Messaging;

namespace HearCoachLogic
{
    public class WordRacerController : GameController
    {
        private string BackgroundNoiseMapping;
        private WordRacerGameBoard WordRacerGameBoard;

        /// <summary>
        /// Initializes a new instance of the <see cref="HearCoachLogic.WordRacerController"/> class.
        /// </summary>
        /// <param name="gameBoard">The IGameBoard instance to be used.</param> 
        /// <param name="gameTimer">The IGameTimer instance to be used.</param>  
        /// <param name="gameState">The GameState instance to be used</param>
        public WordRacerController(
            IGameBoard gameBoard,
            IGameTimer gameTimer,
            GameState gameState,
            IGameUserInterface ui,
            IHearCoachAudioPlayer audioPlayer,
            string backgroundNoiseMappingsJson,
            Func<string, string, string> filePathHelper,
            IScoresManager scoresManager,
            IPlayer player,
            Action startPlayingAudioCallback)
            : base(gameBoard, gameTimer, gameState, ui, audioPlayer,filePathHelper, scoresManager, player)
        {
            _audioPlayer.PlaySoundFinished += new EventHandler(PlayAudioFinishedHandler);
            _audioPlayer.Initialize();
            
            BackgroundNoiseMapping = backgroundNoiseMappingsJson;
            StartPlayingAudioCallback = startPlayingAudioCallback;
            WordRacerGameBoard= (WordRacerGameBoard)gameBoard;
        }

        protected override void DisposeResources()
        {
            // A new delegate instance still removes the handler added in the constructor, because
            // delegate equality compares target and method.
            _audioPlayer.PlaySoundFinished -= new EventHandler(PlayAudioFinishedHandler);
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
            // The mapping JSON is parsed on every play and indexed by level minus one, so level 1
            // uses element 0 and level 3 uses element 2; the noise volume and on/off flag come
            // from the game state.
            JsonValue values = JsonValue.Parse(BackgroundNoiseMapping);
            _audioPlayer.PlaySound(_filePathHelper((string)values[this.GameState.CurrentLevel - 1], "wav") ,_filePathHelper(WordRacerGameBoard.GetCurrentAudio(),"wav"), (float)this.GameState.CurrentNoiseLevel, this.GameState.ShouldPlayBackgroundNoise);

            // The optional callback runs only after playback has been requested.
            if (StartPlayingAudioCallback != null)
            {
                StartPlayingAudioCallback();
            }
        }

        protected override void OnGameStarted()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDRACER_GAME_STARTED, this, null);
        }

        protected override void OnGameCompleted()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDRACER_GAME_COMPLETED, this, null);
        }

        protected override void OnGameQuit()
        {
            MessageCenter<Message>.Instance.SendMessage(Message.WORDRACER_GAME_QUIT, this, null);
        }

        protected override void PlayAudioFinishedHandler(object sender, EventArgs e)
        {
            base.PlayAudioFinishedHandler(sender, e);
            // Base finish handling runs first, then the background track is muted.
            _audioPlayer.MuteBackgroundSound();
        }

        protected override bool UseFemaleVoice()
        {
            return false;
        }
    }
}
