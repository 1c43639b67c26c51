/*
 * DEFAULT is -1, so default(MessageReceivedType) is CHAT_MESSAGE (0), not DEFAULT; the later
 * members count up to BOT_ERROR at 6.
 */
namespace Melvizo.Core
{
    public enum MessageReceivedType
    {
        DEFAULT= -1,
        CHAT_MESSAGE = 0,
        BOT_MESSAGE,
        GROUPCHAT_MESSAGE,
        SUBJECT_MESSAGE,
        SUBJECT_BODY_MESSAGE,
        CHAT_ERROR,
        BOT_ERROR
    }
}
