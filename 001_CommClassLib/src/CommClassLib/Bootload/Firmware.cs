/*
 * Tracks the layout of two flash areas, each with a header region and an application region, as
 * start addresses and sizes, plus the parsed header of each area. CrrntExeArea, the area the
 * device currently runs from, drives every derived property. The Exe properties return the running
 * area's values, and the Write properties return the other area's, so a new image is written
 * beside the running one. SetFlashStartAddr and SetFlashSize fill the raw fields by type and area
 * number, and the copy constructor clones a whole instance. Header properties throw when
 * CrrntExeArea is neither 1 nor 2, while the App write properties treat 0 like 2.
 */
using CommClassLib.Utils;
using System;

namespace CommClassLib.Bootload
{
    public class Firmware
    {
        public uint CrrntReadedFlashAddr;
        /// <summary>
        /// Values 1 and 2 select the running area. 0 is accepted only by the App write properties
        /// and GetAreaToWrite, which then target area 1; the header address and size properties
        /// throw on it.
        /// </summary>
        public byte CrrntExeArea;//стартовый адрес программы
       

        public bool VerifyResult;
        public bool FWInfoReaded;
       
        public uint Header1FlashAddrStart;
        public uint Header2FlashAddrStart;
        public uint App1FlashAddrStart;
        public uint App2FlashAddrStart;
        /// <summary>
        /// Returns the application start of the area that is not running. Area 1 running gives
        /// App2FlashAddrStart, area 2 or 0 gives App1FlashAddrStart, and any other value returns 0.
        /// </summary>
        public uint AppAddrWrite
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {

                    t = App2FlashAddrStart;

                }
                else
                    if (CrrntExeArea == 2|| CrrntExeArea == 0)
                {
                    t = App1FlashAddrStart;
                }
                return t;
            }
        }

        /// <summary>
        /// Header start of the running area. Values other than 1 or 2 throw a bare Exception, so
        /// CrrntExeArea must be set to a real area before reading this.
        /// </summary>
        public uint HeaderAddrExe
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {
                    t = Header1FlashAddrStart;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header2FlashAddrStart;
                }
                else
                    throw new Exception();
                return t;
            }
        }
        /// <summary>
        /// Mirror of HeaderAddrExe: returns the header start of the opposite area, with the same
        /// throw for values other than 1 or 2.
        /// </summary>
        public uint HeaderAddrWrite
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {
                    t = Header2FlashAddrStart;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header1FlashAddrStart;
                }
                else
                    throw new Exception();

                return t;
            }
        }

        /// <summary>
        /// _type 0 selects a header address and 1 an application address, and _area picks slot 1 or
        /// 2. For example, (1, 2, addr) sets App2FlashAddrStart. Any other _type or _area value is
        /// ignored without error.
        /// </summary>
        public void SetFlashStartAddr(byte _type, byte _area, UInt32 _addr)
        {
           
            switch (_type)
            {
                case 0: //заголовок
                    {
                        switch (_area)
                        {
                            case 1:
                                {
                                    Header1FlashAddrStart = _addr;
                                }
                                break;
                            case 2:
                                {
                                    Header2FlashAddrStart = _addr;
                                }
                                break;



                        }
                    }
                    break;
                case 1: //приложение
                    {
                        switch (_area)
                        {
                            case 1:
                                {
                                    App1FlashAddrStart = _addr;
                                }
                                break;
                            case 2:
                                {
                                    App2FlashAddrStart = _addr;
                                }
                                break;
                        }
                    }
                    break;
            }
        }
               
        /// <summary>
        /// Uses the same area choice as AppAddrWrite, applied to sizes, so the address and size of
        /// a write target come from the same area for CrrntExeArea 0, 1 or 2.
        /// </summary>
        public uint AppSizeWrite
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {

                    t = App2FlashSize;

                }
                else
                    if (CrrntExeArea == 2 || CrrntExeArea == 0)
                {
                    t = App1FlashSize;
                }
                return t;
            }
        }

       
       
       
       
        public uint App1FlashSize;
        public uint App2FlashSize;

        public uint Header1FlashSize;
        public uint Header2FlashSize;

        /// <summary>
        /// Size counterpart of HeaderAddrExe, with the same throw on areas other than 1 or 2.
        /// </summary>
        public uint HeaderSizeExe
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {
                    t = Header1FlashSize;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header2FlashSize;
                }
                else
                    throw new Exception();
                return t;
            }
        }
        /// <summary>
        /// Size counterpart of HeaderAddrWrite: returns the opposite area's header size, and throws
        /// on areas other than 1 or 2.
        /// </summary>
        public uint HeaderSizeWrite
        {
            get
            {
                uint t = 0;
                if (CrrntExeArea == 1)
                {
                    t = Header2FlashSize;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header1FlashSize;
                }
                else
                    throw new Exception();

                return t;
            }
        }

        /// <summary>
        /// Uses the same type and area dispatch as SetFlashStartAddr but stores sizes. Unknown t or
        /// _area values leave every field unchanged.
        /// </summary>
        public void SetFlashSize(byte t, byte _area, UInt32 size)
        {

            switch (t)
            {
                case 0: //заголовок
                    {
                        switch (_area)
                        {
                            case 1:
                                {
                                    Header1FlashSize = size;
                                }
                                break;
                            case 2:
                                {
                                    Header2FlashSize = size;
                                }
                                break;

                        }
                    }
                    break;
                case 1: //приложение
                    {
                        switch (_area)
                        {
                            case 1:
                                {
                                    App1FlashSize = size;
                                }
                                break;
                            case 2:
                                {
                                    App2FlashSize = size;
                                }
                                break;
                        }
                    }
                    break;


            }
        }

        /// <summary>
        /// Returns a copy of the running area's header. Unlike the address properties it does not
        /// throw: when CrrntExeArea is not 1 or 2 it returns a default header whose sector arrays
        /// are null.
        /// </summary>
        public t_header_struct ExeHeader
        {
            get
            {
                t_header_struct t = new t_header_struct();

                if (CrrntExeArea == 1)
                {
                    t = Header1;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header2;
                }

                return t;
            }
        }

        /// <summary>
        /// Returns the opposite area's header. For values other than 1 or 2 it falls back to a
        /// default header with null arrays instead of throwing.
        /// </summary>
        public t_header_struct WriteHeader
        {
            get
            {
                t_header_struct t = new t_header_struct();

                if (CrrntExeArea == 1)
                {
                    t = Header2;
                }
                else
                    if (CrrntExeArea == 2)
                {
                    t = Header1;
                }
                return t;
            }
        }

        private int FWfieldsCount = 2;

        /// <summary>
        /// Because these are structs, reading them through ExeHeader or WriteHeader yields copies,
        /// but the copies still share the same SectorOffSet, SectorSize and SectorCRC arrays.
        /// </summary>
        public t_header_struct Header1;
        public t_header_struct Header2;

      

        public uint BytesReaded;

        public Firmware()
        {	        
        }
        /// <summary>
        /// Field-by-field clone. Header1 and Header2 are copied as structs, so their arrays stay
        /// shared with other, and changing an array element in one instance shows in the other.
        /// </summary>
        public Firmware(Firmware other)
        {
            CrrntReadedFlashAddr = other.CrrntReadedFlashAddr;   
            CrrntExeArea = other.CrrntExeArea;   

            VerifyResult = other.VerifyResult;
            FWInfoReaded = other.FWInfoReaded;
           
			Header1FlashAddrStart=other.Header1FlashAddrStart;
			Header2FlashAddrStart=other.Header2FlashAddrStart;
			App1FlashAddrStart=other.App1FlashAddrStart;
			App2FlashAddrStart=other.App2FlashAddrStart;
          

            App1FlashSize = other.App1FlashSize;
            App2FlashSize = other.App2FlashSize;
            Header1FlashSize = other.Header1FlashSize;
            Header2FlashSize = other.Header2FlashSize;
            BytesReaded = other.BytesReaded;

            Header1 = other.Header1;
            Header2 = other.Header2;
        }

        /// <summary>
        /// Returns the area number the Write properties target: 2 when area 1 runs, otherwise 1, so
        /// 0, 2 or any other value all yield 1.
        /// </summary>
        public byte GetAreaToWrite()
        {
            byte t = 0;

            if (CrrntExeArea == 1)
            {
                t = 2;
            }
            else
            {
                t = 1;
            }

            return t;
        }
    }
}
