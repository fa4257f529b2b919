/*
 * Marks a message as valid or as an error; GetMessageWithParam sets Error.
 */
namespace SoldeVex.PriveBex.Core.Application.Message
{
    public enum MessageType
    {
        Valid,
        Error
    }
}
