// Stand-in for EZGUI's IUIObject: a control that can hold the UIManager's focus.
public interface IUIObject
{
}
