using HearCoachLogic;

namespace HearCoachUI_MonoDroid
{
    /// <summary>
    /// The Repeater's start screen has Word Target's ten levels.
    /// </summary>
    public class RepeaterStartFragment : WordTargetStartFragment
    {
        protected override int ImageView_ID
        {
            get { return Resource.Drawable.Repeater; }
        }

        protected override int GameNameText_ID
        {
            get { return Resource.String.RepeaterGameName; }
        }

        protected override Game Game
        {
            get { return Game.Repeater; }
        }
    }
}
