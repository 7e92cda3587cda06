/*
 * Takes a snapshot of a device's subscription data: it copies the active entries of Subs_61850 and
 * the leading run of SubTab_61850_cmd into a new SubsSnapshot, whose Config starts at version 1.
 */
using CommClassLib.Device;
using CommClassLib.IEC61850.DataTypes;
using System.Collections.Generic;

namespace IEC61850App.SubsSnapshot
{
    public static class Builder
    {
        public static SubsSnapshot BuildSnapshot(Device_t device)
        {
            var snapshot = new SubsSnapshot();

            foreach (t_userSub subscription in device.Subs_61850)
            {
                // Only subscriptions with bit 0 of state set are copied.
                if ((subscription.state & 1) != 0)
                {
                    snapshot.SubList.Add(subscription.DeepCopy());
                }
            }

            foreach (t_subCommands command in device.SubTab_61850_cmd)
            {
                // The first command with numTX equal to zero ends the copy, so for numTX values 3,
                // 0, 5 only the first command is kept.
                if (command.numTX == 0)
                {
                    break;
                }

                snapshot.CommandList.Add(command.DeepCopy());
            }

            return snapshot;
        }
    }

    public class BasicConfiguration
    {
        public uint Version { get; set; } = 1; // Старт с версии 1
    }

    // Структура снапшота
    public class SubsSnapshot
    {
        public BasicConfiguration Config { get; set; } = new BasicConfiguration();
        public List<t_userSub> SubList { get; set; } = new List<t_userSub>();
        public List<t_subCommands> CommandList { get; set; } = new List<t_subCommands>();
    }
}
