/*
 * Runs GMailContacts.GetContacts against a SignInStandIn on loopback, which serves a small feed
 * from a temp folder. The first call uses the account's right password and the second a wrong one.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using Jalrivio.BackBone.Input;
using Jalrivio.Stubs;
using Xunit;

namespace Jalrivio.Tests
{
    /// <summary>
    /// GMailContacts against the sign-in stand-in at the address the test settings give.
    /// </summary>
    public class GMailContactsTests
    {
        [Fact]
        public void ContactsOfTheFeedComeBackAndAWrongLoginIsRefused()
        {
            string feed = TestSupport.NewTempDir() + "feed.xml";
            // Two Atom entries with gd:email addresses. Contacts come back in feed order, with the
            // name taken from the title and the e-mail from the address attribute.
            File.WriteAllText(feed, "<feed xmlns=\"http://www.w3.org/2005/Atom\" xmlns:gd=\"http://schemas.google.com/g/2005\">" +
                "<entry><title>Ann Lee</title><gd:email address=\"ann@example.com\" primary=\"true\" /></entry>" +
                "<entry><title>Bob</title><gd:email address=\"bob@example.com\" /></entry></feed>");
            SignInStandIn server = new SignInStandIn(18461, "me@example.com", "secret", feed);
            server.Start();
            try
            {
                NameValueCollection[] contacts = new GMailContacts().GetContacts("me@example.com", "secret");
                Assert.Equal(2, contacts.Length);
                Assert.Equal("Ann Lee", contacts[0]["name"]);
                Assert.Equal("ann@example.com", contacts[0]["email"]);
                Assert.Equal("bob@example.com", contacts[1]["email"]);

                // The server answers a wrong password with Error=BadAuthentication and no Auth
                // line. GetContacts turns that into a plain Exception reading "Invalid login".
                Exception e = Assert.Throws<Exception>(() => new GMailContacts().GetContacts("me@example.com", "wrong"));
                Assert.Equal("Invalid login", e.Message);
            }
            finally
            {
                // Stopping in finally closes the listener even when an assertion fails, so the
                // port is free again.
                server.Stop();
            }
        }
    }
}
