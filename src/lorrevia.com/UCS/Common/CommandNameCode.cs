/*
 * Names the send commands; WaitCommandSend keys its limit, mutex and history on them.
 */
namespace lorrevia.com.UCS.Common
{
    public enum CommandNameCode
    {
        ChangeNotification = 100,
        SendInfo = 200,
        SendWarning = 201,
        SendError = 202,
        SendCustom0 = 300,
        SendCustom1 = 301,
    }
}
