/*
 * Immutable text payload for a request box: the plain box's caption, body and cancel label plus
 * the action button label, read by the view on SetRequestMessageData.
 */
namespace General.MessageBox.Data
{
    public class MessageBoxRequestInfo
    {
        /// <summary>
        /// The cancel label comes before the action label in this parameter list, so callers must
        /// pass them in that order.
        /// </summary>
        public MessageBoxRequestInfo(string caption, string message, 
            string cancelButtonText, string actionButtonText)
        {
            Caption = caption;
            Message = message;
            CancelButtonText = cancelButtonText;
            ActionButtonText = actionButtonText;
        }
        
        public string Caption { get; }
        public string Message { get; }
        public string CancelButtonText { get; }
        public string ActionButtonText { get; }
    }
}
