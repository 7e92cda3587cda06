/*
 * Pairs one byte add with a holder; holder defaults to NONE, value 0.
 */
namespace CommClassLib.Utils
{
    public struct DevAddAndReqHolderStruct
    {
        public byte add;
        public t_request_manager_req_holder_type holder;
    }
}
