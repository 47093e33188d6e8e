/*
 * Names system-command values for window actions: maximize, minimize, close, restore, edge and
 * corner sizing, title-bar clicks, the icon menu and scrolling.
 */
namespace SolteBex.Main
{
    public enum SysParam
    {
        MaxSize = 0xF030,  //Maximize
        MinSize = 0xF020,  //Minimize
        Close = 0xF060,     //Close
        Restore = 0xF120,
        Top = 0xF003,
        Down = 0xF006,
        Left = 0xF001,
        Right = 0xF002,
        TitleClick = 0xF012,
        TitleDoubleClick = 0xF032,
        IconMenu = 0xF093,
        TopLeft = 0xF004,
        TopRight = 0xF005,
        DownLeft = 0xF007,
        DownRight = 0xF008,
        ScroolX = 0xf086,
        ScroolY = 0xf077
    }
}
