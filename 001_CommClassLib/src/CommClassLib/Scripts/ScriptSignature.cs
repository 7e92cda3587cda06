/*
 * Exposes CommSignature members as UInt32 constants used as script signatures, so a script and its
 * request carry the same number. Break adds one value past REQUESTMANAGER_DEINIT to stop a script
 * chain.
 */
using System;
using CommClassLib.RequestManager;

namespace CommClassLib.Scripts
{
    /// <summary>
    /// Сигнатуры скриптов обмена (Script.Signature); номера совпадают с CommSignature
    /// </summary>
    public static class ScriptSignature
    {
        /// <summary>
        /// The cast is evaluated at compile time, so each CommSignature value must fit in UInt32.
        /// Assemblies that reference these constants keep the numbers they were built with until
        /// they are rebuilt.
        /// </summary>
        public const UInt32 Wait = (UInt32)CommSignature.WAIT;
        public const UInt32 ReadDevsStates = (UInt32)CommSignature.DEV_STATE_READ_ALL;
        public const UInt32 ReadDevsSettings = (UInt32)CommSignature.DEV_SETTINGS_READ_ALL;
        public const UInt32 ReadBlank = (UInt32)CommSignature.DEV_BLANK_READ;
        public const UInt32 WriteBlank = (UInt32)CommSignature.DEV_BLANK_WRITE;
        public const UInt32 PutOffWork = (UInt32)CommSignature.DEV_WORK_OFF;
        public const UInt32 TimeOpen = (UInt32)CommSignature.DEV_TIME_READ;
        public const UInt32 TimeWrite = (UInt32)CommSignature.DEV_TIME_WRITE;
        public const UInt32 LockSpec = (UInt32)CommSignature.DEV_SPEC_LOCK;
        public const UInt32 UnlockSpec = (UInt32)CommSignature.DEV_SPEC_UNLOCK;
        public const UInt32 ResetSpc = (UInt32)CommSignature.DEV_SPEC_RESET;
        public const UInt32 ResetMstr = (UInt32)CommSignature.DEV_SPEC_MSTRRESET;
        /// <summary>
        /// Names here differ from the CommSignature names, and only the value is shared;
        /// GetContext, for example, is DEV_CONTEXT_GET.
        /// </summary>
        public const UInt32 GetContext = (UInt32)CommSignature.DEV_CONTEXT_GET;
        public const UInt32 WritePassword = (UInt32)CommSignature.DEV_PASSWORD_WRITE;
        public const UInt32 ReadFWInfo = (UInt32)CommSignature.DEV_FW_INFO_READ;
        public const UInt32 EraseDevInfo = (UInt32)CommSignature.DEV_FW_INFO_ERASE;
        public const UInt32 EraseFWFull = (UInt32)CommSignature.DEV_FW_FULL_ERASE;
        public const UInt32 WriteFWHeader = (UInt32)CommSignature.DEV_FW_HEADER_WRITE;
        public const UInt32 WriteFWData = (UInt32)CommSignature.DEV_FW_DATA_WRITE;
        public const UInt32 VerifyWrFW = (UInt32)CommSignature.DEV_FW_VERIFY;
        public const UInt32 StrVerifyFW = (UInt32)CommSignature.DEV_FW_STRVERIFY;
        public const UInt32 UpdateFW = (UInt32)CommSignature.DEV_FW_UPDATE;
        public const UInt32 LaunchFW = (UInt32)CommSignature.DEV_FW_LAUNCH;
        public const UInt32 OpenSession = (UInt32)CommSignature.OPEN_SESSION;
        public const UInt32 CloseSession = (UInt32)CommSignature.CLOSE_SESSION;
        public const UInt32 RebootSession = (UInt32)CommSignature.REBOOT_SESSION;
        public const UInt32 RequestManagerInit = (UInt32)CommSignature.REQUESTMANAGER_INIT;
        public const UInt32 RequestManagerDeinit = (UInt32)CommSignature.REQUESTMANAGER_DEINIT;
        /// <summary>
        /// If any CommSignature member has the value REQUESTMANAGER_DEINIT + 1, it equals Break and
        /// the two cannot be told apart.
        /// </summary>
        public const UInt32 Break = (UInt32)CommSignature.REQUESTMANAGER_DEINIT + 1;     // прерывание цепочки скриптов
    }
}
