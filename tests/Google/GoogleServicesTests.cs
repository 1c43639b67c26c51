/*
 * Drives GoogleCalendar and Picasa against the server from GoogleFixture and checks the Atom XML
 * they return. Namespaces maps short prefixes to the Atom, gd, ACL and photo namespaces, and Text
 * reads one node by XPath through that map, so most checks are a single path. The calendar tests
 * create events, query them by time range and read the calendar list and access control list; the
 * Picasa test writes a temporary file, uploads it into a new album, lists both, and deletes the
 * file in finally.
 */
using System;
using System.IO;
using System.Xml;
using Coriander.Google.Services;
using Coriander.Google.Services.Authentication;
using Xunit;

namespace Melvizo.Tests
{
    public class GoogleServicesTests : IClassFixture<GoogleFixture>
    {
        public GoogleServicesTests(GoogleFixture fixture) { }

        /// <summary>
        /// XPath matches on namespace URIs, not on the prefixes in the document; "a" is needed
        /// because unprefixed Atom elements can't be addressed in XPath without some prefix.
        /// </summary>
        static XmlNamespaceManager Namespaces(XmlDocument document)
        {
            XmlNamespaceManager namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("a", "http://www.w3.org/2005/Atom");
            namespaces.AddNamespace("gd", "http://schemas.google.com/g/2005");
            namespaces.AddNamespace("gAcl", "http://schemas.google.com/acl/2007");
            namespaces.AddNamespace("gphoto", "http://schemas.google.com/photos/2007");
            return namespaces;
        }

        static string Text(XmlDocument document, string xpath)
        {
            XmlNode node = document.SelectSingleNode(xpath, Namespaces(document));
            // Attributes give their text through Value; elements have a null Value, so InnerText
            // is used. No match gives null, which fails the Assert.Equal instead of throwing here.
            return node == null ? null : node.Value ?? node.InnerText;
        }

        [Fact]
        public void CalendarCreatesEventsAndGetItemsReturnsThoseInTheRange()
        {
            GoogleCalendar calendar = new GoogleCalendar(GoogleFixture.Email, GoogleFixture.Password);
            DateTime start = new DateTime(2030, 5, 6, 10, 0, 0, DateTimeKind.Utc);
            DateTime localStart = new DateTime(2030, 5, 20, 10, 0, 0, DateTimeKind.Local);

            // Title and location carry &, an apostrophe and <, so the checks below see them
            // escaped on the way out and unescaped on the way back.
            XmlDocument created = calendar.CreateEvent("Fish & Chips", "With Bob", "Alice", "Joe's <Cafe>", start, start.AddHours(1));
            calendar.CreateEvent("Later", "Next week", "Alice", "Office", start.AddDays(7), start.AddDays(7).AddHours(1));

            Assert.Equal("Fish & Chips", Text(created, "/a:entry/a:title"));
            // A UTC start is written with milliseconds and a Z suffix.
            Assert.Equal("2030-05-06T10:00:00.000Z", Text(created, "/a:entry/gd:when/@startTime"));
            Assert.Equal("Joe's <Cafe>", Text(created, "/a:entry/gd:where/@valueString"));
            XmlDocument local = calendar.CreateEvent("Call", "Local time", "Alice", "Home", localStart, localStart.AddHours(1));
            // The expected value is computed with ToUniversalTime rather than fixed, since a Local
            // start must be converted to UTC and the offset depends on the machine's time zone.
            Assert.Equal(localStart.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.000Z"), Text(local, "/a:entry/gd:when/@startTime"));
            // From an hour before the first event to a day after holds only that event; the one a
            // week later and the local one two weeks later fall outside, so exactly one entry.
            XmlDocument items = calendar.GetItems(start.AddHours(-1), start.AddDays(1));
            Assert.Equal(1, items.SelectNodes("/a:feed/a:entry", Namespaces(items)).Count);
            Assert.Equal("With Bob", Text(items, "/a:feed/a:entry/a:content"));
            Assert.NotNull(calendar.SessionId);
            // The following day holds no event, so the feed comes back with no entries.
            Assert.Equal(0, calendar.GetItems(start.AddDays(1), start.AddDays(2)).GetElementsByTagName("entry").Count);
        }

        [Fact]
        public void CalendarListsTheCalendarsAndTheAccessControlListOfItsAccount()
        {
            GoogleCalendar calendar = new GoogleCalendar(GoogleFixture.Email, GoogleFixture.Password);

            Assert.Equal(GoogleFixture.Email, Text(calendar.GetCalendars(), "/a:feed/a:entry/a:title"));
            XmlDocument acl = calendar.GetAccessControlList();
            Assert.Equal(GoogleFixture.Email, Text(acl, "/a:feed/a:entry/gAcl:scope/@value"));
            Assert.Equal("http://schemas.google.com/gCal/2005#owner", Text(acl, "/a:feed/a:entry/gAcl:role/@value"));
            // Reading the access control list needs the email and password; a calendar built only
            // from the ticket must throw.
            Assert.Throws<InvalidOperationException>(() => new GoogleCalendar(calendar.AuthTicket).GetAccessControlList());
        }

        [Fact]
        public void PicasaAddsAlbumsAndPhotosAndListsThem()
        {
            string file = Path.Combine(Path.GetTempPath(), "melvizo-photo-" + Guid.NewGuid().ToString("N") + ".jpg");
            try
            {
                // The seven bytes include a carriage return, a line feed and a zero byte, so an
                // upload that rewrote line ends or stopped at the zero would not report size 7
                // below.
                File.WriteAllBytes(file, new byte[] { 0xFF, 0xD8, 0x0D, 0x0A, 0x00, 0xFF, 0xD9 });
                Picasa picasa = new Picasa("alice");

                // The album's name drops the space from its title ("Rome 2030" becomes
                // "Rome2030"), and AddPhoto addresses the album by that name; the two keywords
                // come back joined as "sea,sun".
                XmlDocument album = picasa.AddAlbum(GoogleFixture.Email, GoogleFixture.Password, "", "Rome 2030", "Trip", "Rome", new[] { "sea", "sun" });
                XmlDocument photo = picasa.AddPhoto(GoogleFixture.Email, GoogleFixture.Password, "Rome2030", new FileInfo(file), "Sun & <sea>");

                Assert.Equal("Rome2030", Text(album, "/a:entry/gphoto:name"));
                Assert.Equal("Sun & <sea>", Text(photo, "/a:entry/a:summary"));
                XmlDocument albums = picasa.GetAlbums("alice");
                Assert.Equal("Rome 2030", Text(albums, "/a:feed/a:entry/a:title"));
                // Matches by local name because the keywords element's namespace is not among the
                // mapped prefixes.
                Assert.Equal("sea,sun", Text(albums, "//*[local-name()='keywords']"));
                XmlDocument photos = picasa.GetPhotos("alice", "Rome2030");
                // A photo's title is its file name; the text passed to AddPhoto is stored as the
                // summary instead.
                Assert.Equal(Path.GetFileName(file), Text(photos, "/a:feed/a:entry/a:title"));
                Assert.Equal("7", Text(photos, "/a:feed/a:entry/gphoto:size"));
                Assert.Throws<FileNotFoundException>(() => picasa.AddPhoto(GoogleFixture.Email, GoogleFixture.Password, "Rome2030", new FileInfo(file + ".missing"), "x"));
            }
            finally
            {
                // Runs even when an assertion fails; the Guid in the name keeps concurrent runs
                // from sharing a file.
                File.Delete(file);
            }
        }
    }
}
