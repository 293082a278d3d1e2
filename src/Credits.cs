// Scene sets: nothing beyond the PopUp; static labels "screens" 10 (title), 11 (text), 13 (close button).
/// <summary>
/// Credits panel.
/// </summary>
public class Credits : PopUp
{
    public override void Show()
    {
        maxTimeTransition = 1f;
        maxTimeTransitionExit = 0.5f;
        base.Show();
    }

    public void Back()
    {
        MelvovexAudio.WEvent("click_negative", 0, 1, 1);
        Hide();
    }

    public override void ClickedVeil()
    {
        Back();
    }
}
