/*
 * Pairs a byte list with a holder; add is null until assigned.
 */
using System.Collections.Generic;

namespace CommClassLib.Utils
{
    public struct DevAddListAndReqHolderStruct
    {
        public List<byte> add;
        public t_request_manager_req_holder_type holder;
    }
}
