/*
 * Each test gets a fresh temporary directory holding a four-byte setup file, and a product server
 * started on the test port that offers version 9.1, serves that file as its package and writes
 * received reports to reports.txt; Dispose stops the server again. The tests drive UpdateService,
 * UpdateForm and ErrorReportingForm against that server and check what reaches the disk. They also
 * exercise ApplicationVersion's ticket XML and its version comparison without the server.
 */
using System;
using System.IO;
using System.Threading;
using Jalrivio.ProductServices;
using Jalrivio.ProductServices.WebServices;
using Jalrivio.Stubs;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// Update checks, package downloads and error reports against the product server stand-in at
    /// the address the test settings give.
    /// </summary>
    public class ProductServicesTests : IDisposable
    {
        string dir = TestSupport.NewTempDir();
        ProductServerStandIn server;
        /// <summary>
        /// Read from the BackBone assembly on the beta branch; every test sends or compares this
        /// version.
        /// </summary>
        ApplicationVersion current = VersionControl.GetCurrentVersion("beta", typeof(BackBone.BackBone).Assembly);

        public ProductServicesTests()
        {
            File.WriteAllBytes(dir + "jalrivio-setup.exe", new byte[] { 1, 2, 3, 250 });
            // The three arguments after the port are the version offered, the file served as the
            // package and the file where reports are written, and the assertions below read back
            // exactly these.
            server = new ProductServerStandIn(TestSupport.ProductServerPort, "9.1", dir + "jalrivio-setup.exe", dir + "reports.txt");
            server.Start();
        }

        public void Dispose()
        {
            server.Stop();
        }

        [Fact]
        public void WithNoServerNothingIsCalled()
        {
            // Stopped first so that nothing answers on the port.
            server.Stop();
            bool called = false;
            // The service is not kept in a variable; any of its three callbacks sets the same
            // flag, so the test checks that none fires within the two-second wait.
            new UpdateService(current, 3600, "", v => called = true, s => called = true, r => called = true);
            Thread.Sleep(2000);
            Assert.False(called);
        }

        [Fact]
        public void PackageIsDownloadedByUpdateForm()
        {
            UpdateForm form = new UpdateForm("", current, null);
            // The server's version string "9.1" comes back parsed as Version(9, 1).
            Assert.Equal(new Version(9, 1), form.nextVersion.Version);
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, form.versionControl.GetPackage(form.nextVersion));
            // Download must succeed and leave the same four bytes at the version's LocalLocation.
            Assert.True(form.Download());
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, File.ReadAllBytes(form.nextVersion.LocalLocation));
            form.Dispose();
        }

        [Fact]
        public void ErrorReportReachesTheServer()
        {
            // The exception message holds < and >, and the comment sent below holds &, so the
            // assertions check that the report escapes them as XML entities.
            ErrorReportingForm form = new ErrorReportingForm(current, "session-7", new InvalidOperationException("index <broken>"));
            form.Send("I clicked & waited");
            string report = File.ReadAllText(dir + "reports.txt");
            Assert.Contains("<ClientSessionID>session-7</ClientSessionID>", report);
            Assert.Contains("<ClientVersion>" + current.Version + "</ClientVersion>", report);
            Assert.Contains("InvalidOperationException: index &lt;broken&gt;", report);
            Assert.Contains("<Comment>I clicked &amp; waited</Comment>", report);
            form.Dispose();
        }

        [Fact]
        public void TicketHasRegistrationOnlyWithAnEmailAndNewerComparesMajorThenMinor()
        {
            ApplicationVersion v = new ApplicationVersion { Branch = "beta", Version = new Version(2, 5), OS = "Unix" };
            // With no registration e-mail set, the ticket carries no RegEmail element at all.
            Assert.DoesNotContain("<RegEmail>", v.ToTicket());
            v.regemail = "me@example.com";
            v.regcode = "ABC";
            Assert.Contains("<RegEmail>me@example.com</RegEmail>", v.ToTicket());
            Assert.Contains("<RegCode>ABC</RegCode>", v.ToTicket());

            // Compared against 2.5: a higher major wins whatever the minor (3.0 is newer, 1.9 is
            // not), and with equal majors the minor decides, so 2.6 is newer and an equal 2.5 is
            // not.
            Func<int, int, bool> newerThan25 = (major, minor) => new ApplicationVersion { Version = new Version(major, minor) }.IsNewer(v);
            Assert.True(newerThan25(3, 0));
            Assert.False(newerThan25(1, 9));
            Assert.True(newerThan25(2, 6));
            Assert.False(newerThan25(2, 5));
        }
    }
}
