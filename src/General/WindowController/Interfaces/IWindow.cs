namespace General.WindowController.Interfaces
{
    /// <summary>
    /// Show and Close make up the whole window contract.
    /// </summary>
    public interface IWindow
    {
        void Show();
        void Close();
    }
}
