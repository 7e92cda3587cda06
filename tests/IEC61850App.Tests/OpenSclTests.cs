using System.IO;
using System.Linq;
using IEC61850.SCL;
using Xunit;

namespace IEC61850App.Tests
{
    public class OpenSclTests
    {
        [Fact]
        public void CidLoadsReadsAsTheProgramDoesAndSavesEqual()
        {
            OpenSCL.Object scl = new OpenSCL.Object();
            scl.Deserialize(Path.Combine("data", "sample.cid"));

            tIED ied = scl.ConfiguredDevices.Single();
            tLDevice ld = ied.AccessPoint[0].Server.LDevice[0];
            Assert.Equal("IED1", ied.name);
            Assert.Equal("LD0", ld.inst);
            Assert.Equal(new[] { "stVal", "q" }, ld.LN0.DataSet[0].FCDA.Select(f => f.daName));
            Assert.Equal("DataSet1", ld.LN0.GSEControl[0].datSet);
            Assert.Equal("IED1_RPT_01", ld.LN0.ReportControl[0].rptID);

            tConnectedAP ap = scl.Configuration.Communication.SubNetwork[0].ConnectedAP[0];
            Assert.Equal("127.0.0.1", ap.Address.First(p => p.type == tPTypeEnum.IP).Value);
            Assert.Equal("01-0C-CD-01-00-01", ap.GSE[0].Address.First(p => p.type == tPTypeEnum.MAC_Address).Value);

            string saved = Path.GetTempFileName();
            string again = Path.GetTempFileName();
            scl.Serialize(saved);
            OpenSCL.Object reloaded = new OpenSCL.Object();
            reloaded.Deserialize(saved);
            reloaded.Serialize(again);
            Assert.Equal(File.ReadAllText(saved), File.ReadAllText(again));
            Assert.Equal("gcb01", reloaded.Configuration.Communication.SubNetwork[0].ConnectedAP[0].GSE[0].cbName);
        }
    }
}
