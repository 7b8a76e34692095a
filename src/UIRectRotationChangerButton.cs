/// <summary>
/// The portrait/landscape rect switcher as used on buttons and the score text.
/// </summary>
public class UIRectRotationChangerButton : UIRectRotationChanger
{
}
