/*
 * Drives CloudPlatform's login, experiment start and step upload against LabServer on a local
 * port, blocking on each task; the three URLs point at that server before any call is made.
 */
using System.Net;
using System.Net.Sockets;
using RenviVel;
using Xunit;

namespace Tests
{
    public class LabPlatformTests
    {
        [Fact]
        public void LoginStartsARecordAndUploadsAStepAgainstTheLabServerStandIn()
        {
            // Binding port 0 lets the system pick a free port, which is read and then released for
            // LabServer to take.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            var server = LabServer.Start(port);
            try
            {
                var root = $"http://127.0.0.1:{port}/lab-server";
                CloudPlatform.loginUrl = root + "/app/sys/login";
                CloudPlatform.experimentUrl = root + "/server/start.do";
                CloudPlatform.expStepUrl = root + "/onlineexp/expStep.do";

                // An empty password must give no result.
                Assert.Null(CloudPlatform.OnLogin("trainee", "").GetAwaiter().GetResult().result);
                var login = CloudPlatform.OnLogin("trainee", "secret").GetAwaiter().GetResult();
                Assert.Equal("1", login.result.userInfo.id);
                CloudPlatform.StartExperiment().GetAwaiter().GetResult();
                var record = RuntimeDataFrameComponent.Instance.recordId;
                Assert.Equal("1", record);
                Assert.Equal("steps: 1, last 1:10:found", CloudPlatform.ExpStep(record, "1", "10", "found", "100").GetAwaiter().GetResult());
                // The description mixes non-ASCII text, an ampersand, a hash, a comma and a
                // backslash, and must come back in the reply unchanged.
                const string desc = "1号阀门 A&B #2, 见 D:\\记录";
                Assert.Equal("steps: 2, last 2:10:" + desc, CloudPlatform.ExpStep(record, "2", "10", desc, "100").GetAwaiter().GetResult());
                // An unknown record id gives a reply starting with error rather than a throw.
                Assert.StartsWith("error", CloudPlatform.ExpStep("99", "1", "10", "found", "100").GetAwaiter().GetResult());
            }
            finally
            {
                server.Stop();
            }
        }
    }
}
