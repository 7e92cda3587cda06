// Stand-in for LibOpenSCL: the SCL enumerations that IEC61850App uses (namespace IEC61850.SCL).
using System;

namespace IEC61850.SCL
{
    /// <summary>P types of an Address; '_' stands for the '-' of the SCL spelling (IP_SUBNET is "IP-SUBNET").</summary>
    public enum tPTypeEnum
    {
        IP, IP_SUBNET, IP_GATEWAY, OSI_NSAP, OSI_TSEL, OSI_SSEL, OSI_PSEL, OSI_AP_Title, OSI_AP_Invoke, OSI_AE_Qualifier,
        OSI_AE_Invoke, MAC_Address, APPID, VLAN_PRIORITY, VLAN_ID, SNTP_Port, MMS_Port, DNSName, UDP_Port, TCP_Port,
        C37_118_IP_Port, IPv6, IPv6_SUBNET, IPv6_GATEWAY, IPv6FlowLabel, IPv6ClassOfTraffic, IPv6_IGMPv3Src,
        IP_IGMPv3Src, IP_ClassOfTraffic,
    }

    /// <summary>Logical node classes: the predefined ones of IEC 61850-7-4 and the device's own RGGIO, RPRT, RTPC.</summary>
    public enum tLNClassEnum
    {
        LLN0, LPHD, LCCH, LGOS, LSVS, LTIM, LTMS, LTRK,
        ANCR, ARCO, ARIS, ATCC, AVCO,
        CALH, CCGR, CILO, CPOW, CSWI, CSYN,
        FCNT, FCSD, FFIL, FLIM, FPID, FRMP, FSPT, FXOT, FXUT,
        GAPC, GGIO, GLOG, GSAL,
        IARC, IHMI, ISAF, ISCH, ITCI, ITMI, ITPC,
        KFAN, KFIL, KPMP, KTNK, KVLV,
        MDIF, MENV, MFLK, MHAI, MHAN, MHYD, MMDC, MMET, MMTN, MMTR, MMXN, MMXU, MSQI, MSTA,
        PDIF, PDIR, PDIS, PDOP, PDUP, PFRC, PHAR, PHIZ, PIOC, PMRI, PMSS, POPF, PPAM, PRTR, PSCH, PSDE, PTEF, PTHF,
        PTOC, PTOF, PTOV, PTRC, PTTR, PTUC, PTUF, PTUV, PUPF, PVOC, PVPH, PZSU,
        QFVR, QITR, QIUB, QVTR, QVUB, QVVR,
        RADR, RBDR, RBRF, RDIR, RDRE, RDRS, RFLO, RMXU, RPSB, RREC, RSYN, RGGIO, RPRT, RTPC,
        SARC, SCBR, SIMG, SIML, SLTC, SOPM, SPDC, SPTR, SSWI, STMP, SVBR,
        TANG, TAXD, TCTR, TDST, TFLW, TFRQ, TGSN, THUM, TLVL, TMGF, TMVM, TPOS, TPRS, TRTN, TSND, TTMP, TTNS, TVBR,
        TVTR, TWPH,
        XCBR, XSWI,
        YEFN, YLTC, YPSH, YPTR,
        ZAXN, ZBAT, ZBSH, ZCAB, ZCAP, ZCON, ZGEN, ZGIL, ZLIN, ZMOT, ZREA, ZRES, ZRRC, ZSAR, ZSCR, ZSMC, ZTCF, ZTCR,
    }

    /// <summary>Functional constraints.</summary>
    public enum tFCEnum { ST, MX, CO, SP, SG, SE, SV, CF, DC, EX, SR, BL, OR, BR, RP, LG, GO, GS, MS, US }

    public enum tGSEControlTypeEnum { GOOSE, GSSE }

    /// <summary>The unit of MinTime/MaxTime (SCL fixes it to s).</summary>
    public enum tSIUnitEnum { s }

    /// <summary>The multiplier of MinTime/MaxTime (SCL fixes it to m).</summary>
    public enum tUnitMultiplierEnum { m }

    /// <summary>Text of the open enumerations (lnClass, P type): a value that the enum does not name reads as -1
    /// and its text stays as it was.</summary>
    static class EnumText
    {
        public static T Parse<T>(string text) where T : struct, Enum
        {
            string name = text?.Replace('-', '_');
            return name != null && Enum.IsDefined(typeof(T), name) ? (T)Enum.Parse(typeof(T), name) : (T)Enum.ToObject(typeof(T), -1);
        }

        public static string Text<T>(T value) where T : struct, Enum => value.ToString().Replace('_', '-');
    }
}
