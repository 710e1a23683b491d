/*
 * End-to-end tests against the annotation hub through the shared AnnotationHubClient.Default. A
 * helper registers an author, follows the confirmation URL with a plain HttpClient and logs in for
 * an access token. The tests cover the registration statuses before and after confirmation,
 * uploading and re-importing annotations, how hub errors reach the caller, and parsing of the
 * authors list. Author and map names carry a fresh GUID, so repeated runs against the same hub
 * never collide.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using WOMapper.Annotations;
using WOMapper.Services;
using Xunit;

namespace WOMapper.Tests
{
    [Collection("App")]
    public class HubTests
    {
        /// <summary>
        /// One client is shared by every test here, and each call that needs login takes the token
        /// as an argument.
        /// </summary>
        private readonly IAnnotationHubClient _hub = AnnotationHubClient.Default;

        public HubTests(AppFixture app)
        {
        }

        /// <summary>
        /// Registers the author with a fixed password and avatar, confirms through the returned
        /// URL, then logs in. Confirmation has to come first, because the first test shows that
        /// login fails before it. Returns the access token.
        /// </summary>
        private async Task<string> RegisterConfirmedAsync(string author)
        {
            var request = new AnnotationHubRegisterRequest { Author = author, Email = author + "@example.test", Password = "pw", AvatarBase64 = "iVBORw0KGgo=" };
            AnnotationHubRegisterResponse response = await _hub.RegisterAuthorAsync(request);
            using (var httpClient = new HttpClient())
            {
                await httpClient.GetStringAsync(response.ConfirmationUrl);
            }

            return (await _hub.LoginAsync(new AnnotationHubLoginRequest { Author = author, Password = "pw" })).AccessToken;
        }

        [Fact]
        public async Task RegisterIsConfirmedThroughTheReturnedUrlBeforeLoginSucceeds()
        {
            string author = "Reg" + Guid.NewGuid().ToString("N");
            var request = new AnnotationHubRegisterRequest { Author = author, Email = "reg@example.test", Password = "pw" };

            AnnotationHubRegisterResponse created = await _hub.RegisterAuthorAsync(request);
            // A new author's first registration must report neither "matched" nor
            // "pending_confirmation".
            Assert.DoesNotContain(created.Status, new[] { "matched", "pending_confirmation" });
            Assert.StartsWith(AppFixture.HubUrl, created.ConfirmationUrl);
            // Sending the same request again before confirmation must report
            // "pending_confirmation", not create a second author.
            Assert.Equal("pending_confirmation", (await _hub.RegisterAuthorAsync(request)).Status);
            // Login before confirmation must fail with an InvalidOperationException whose message
            // mentions confirming.
            var unconfirmed = await Assert.ThrowsAsync<InvalidOperationException>(() => _hub.LoginAsync(new AnnotationHubLoginRequest { Author = author, Password = "pw" }));
            Assert.Contains("confirm", unconfirmed.Message, StringComparison.OrdinalIgnoreCase);

            using (var httpClient = new HttpClient())
            {
                await httpClient.GetStringAsync(created.ConfirmationUrl);
            }

            // After the confirmation URL has been fetched, the same request reports "matched", and
            // login then returns the author, a token and a parseable expiry.
            Assert.Equal("matched", (await _hub.RegisterAuthorAsync(request)).Status);
            AnnotationHubLoginResponse login = await _hub.LoginAsync(new AnnotationHubLoginRequest { Author = author, Password = "pw" });
            Assert.Equal(author, login.Author);
            Assert.False(string.IsNullOrWhiteSpace(login.AccessToken));
            Assert.True(DateTime.TryParse(login.ExpiresAt, out _));
        }

        [Fact]
        public async Task ExportedAnnotationsAreListedAndImportedByAnotherProfile()
        {
            string author = "Exp" + Guid.NewGuid().ToString("N");
            string mapName = "HubMap" + Guid.NewGuid().ToString("N");
            string token = await RegisterConfirmedAsync(author);
            // The list holds one annotation by the uploading author and one by another author, so
            // the export count shows which of them the hub keeps for this author.
            var mine = new AnnotationList
            {
                new Annotation(author, mapName, AnnotationEnum.Deed, new Point(5, 6), "Shared"),
                new Annotation("Someone", mapName, AnnotationEnum.Ruin, new Point(1, 1), "Not mine")
            };

            // DateTime.MinValue and the author are passed to ToCompressedBase64, and Password is
            // sent along with the token.
            await _hub.UploadAnnotationsAsync(new AnnotationHubImportRequest { Author = author, Password = "pw", Data = mine.ToCompressedBase64(DateTime.MinValue, author) }, token);

            Assert.Contains(mapName, (await _hub.GetMapsAsync()).Values);
            AnnotationHubAuthor listed = (await _hub.GetAuthorsAsync()).Authors.Single(a => a.Name == author);
            // The listed author must carry the avatar that was sent at registration.
            Assert.Equal("iVBORw0KGgo=", listed.AvatarBase64);

            // Only one annotation is expected in the export, because the other annotation was
            // written by a different author.
            AnnotationHubExportResponse export = await _hub.GetExportAsync(mapName, author);
            Assert.Equal(1, export.Count);
            var theirs = new AnnotationList();
            // MergeFromCompressedBase64 returns how many annotations it added, and the merged
            // annotation keeps the original id and label.
            Assert.Equal(1, theirs.MergeFromCompressedBase64(export.Data, mapName));
            Assert.Equal(mine[0].id, theirs[0].id);
            Assert.Equal("Shared", theirs[0].Label);
            // An author with nothing uploaded gets an empty export rather than an error.
            Assert.Equal(0, (await _hub.GetExportAsync(mapName, "nobody")).Count);
        }

        [Fact]
        public async Task HubErrorsReachTheCallerWithTheHubsMessage()
        {
            string author = "Err" + Guid.NewGuid().ToString("N");
            string token = await RegisterConfirmedAsync(author);

            // A wrong password must surface as InvalidOperationException carrying the hub's own
            // message text.
            var wrongPassword = await Assert.ThrowsAsync<InvalidOperationException>(() => _hub.LoginAsync(new AnnotationHubLoginRequest { Author = author, Password = "nope" }));
            Assert.Equal("Unknown author or wrong password.", wrongPassword.Message);
            // The token belongs to a different author than the one in the request, and the hub
            // rejects the upload.
            var otherAuthor = await Assert.ThrowsAsync<InvalidOperationException>(() => _hub.UploadAnnotationsAsync(new AnnotationHubImportRequest { Author = "someone else", Data = "" }, token));
            Assert.Equal("Log in as this author before importing.", otherAuthor.Message);
            // Registering an author name that is already taken, with no email, must throw.
            await Assert.ThrowsAsync<InvalidOperationException>(() => _hub.RegisterAuthorAsync(new AnnotationHubRegisterRequest { Author = author, Password = "pw" }));
        }

        [Fact]
        public void AuthorListsAreReadFromABareArrayOrAnObjectsArray()
        {
            // Whitespace-only input gives an empty author list rather than an exception.
            Assert.Empty(AnnotationHubAuthorsResponse.FromJson(" ").Authors);
            Assert.Equal("Ann", AnnotationHubAuthorsResponse.FromJson("[{\"name\":\"Ann\"}]").Authors.Single().Name);
            // In the object form the authors come from the "authors" key. The other array, "none",
            // and the count are ignored, so exactly one author is read.
            AnnotationHubAuthor bob = AnnotationHubAuthorsResponse.FromJson("{\"count\":1,\"none\":[],\"authors\":[{\"name\":\"Bob\",\"avatar_base64\":\"QQ==\"}]}").Authors.Single();
            Assert.Equal(("Bob", "QQ=="), (bob.Name, bob.AvatarBase64));
        }
    }
}
