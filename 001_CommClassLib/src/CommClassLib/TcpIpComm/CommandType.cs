/*
 * Enumerates command kinds with implicit int values counting from 0 in declaration order.
 */
namespace CommClassLib.TcpIpComm
{
    public enum CommandType : int
    {
        /// <summary>
        /// UserExit is 0 and Dev2ClientDataRX is 17, so inserting or reordering members shifts
        /// later values.
        /// </summary>
        UserExit,
        UserExitWithTimer,
        PCLock,
        PCLockWithTimer,
        PCRestart,
        PCRestartWithTimer,
        PCLogOFF,
        PCLogOFFWithTimer,
        PCShutDown,
        PCShutDownWithTimer,
        Message,
        ClientLoginInform,
        ClientLogOffInform,
        IsNameExists,
        SendClientList,
        FreeCommand,
        Client2DevDataTX,
        Dev2ClientDataRX
    }
}
