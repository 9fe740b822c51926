using System;
using General.MessageBox.Enums;
using MVC.Interfaces;

namespace General.MessageBox.Interfaces
{
    /// <summary>
    /// Plain messages report closing through Action; request messages report a bool.
    /// </summary>
    public interface IMessageBox : ILogic<EMessageBoxLogicUnit>
    {
        void ShowMessage(string caption, string message, Action onClose, string cancelButtonText);
        void ShowRequestMessage(string caption, string message, Action<bool> onClose, string actionButtonText, string cancelButtonText);
        void Close();
    }
}
