namespace HearCoachUI_MonoDroid
{
    public interface IActionBar
    {
        void HideActionBar();
        void ShowActionBar();
        string GetActionbarTitle();
        void SetActionbarTitle(string title);
    }
}
