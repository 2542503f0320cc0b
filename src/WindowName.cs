/// <summary>
/// Each window's prefab, and its object, go by its name.
/// </summary>
public enum WindowName
{
    Window_Start,
    Window_Common,
    Window_Bag,
    Window_BackUI,
    Window_Pause,
    Window_AdRemove,
    Window_Tips,
    Window_Chat,
    Window_CW,
    Window_Aprise,
}
