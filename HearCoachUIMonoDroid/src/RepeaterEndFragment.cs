/*
 * Repeater end screen, which differs from the shared one only in its Repeater image.
 */
namespace HearCoachUI_MonoDroid
{
    public class RepeaterEndFragment : GameEndFragment
    {
        protected override int ImageViewID
        {
            get { return Resource.Drawable.Repeater; }
        }
    }
}
