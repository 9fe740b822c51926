/*
 * Immutable text payload for a plain message box, holding the caption, body and cancel label; the
 * view reads it on the SetMessageData event.
 */
namespace General.MessageBox.Data
{
    public class MessageBoxInfo
    {
        public MessageBoxInfo(string caption, string message, string cancelButtonText)
        {
            Caption = caption;
            Message = message;
            CancelButtonText = cancelButtonText;
        }
        
        public string Caption { get; }
        public string Message { get; }
        public string CancelButtonText { get; }
    }
}
