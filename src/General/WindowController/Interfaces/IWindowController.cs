namespace General.WindowController.Interfaces
{
    /// <summary>
    /// Windows are keyed by a value-type window type.
    /// </summary>
    public interface IWindowController<TWindowType> where TWindowType : struct
    {
        void AddWindow(TWindowType windowType, IWindow window);
        void ShowWindow(TWindowType windowType);
        void CloseAllWindows();
    }
}
