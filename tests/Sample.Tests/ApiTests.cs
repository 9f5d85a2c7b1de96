/*
 * Calls the JSON API directly and checks its envelope: code 0 for success, 1 for refusal, and the
 * payload under user, admin, posts or users. Every test makes its own email or title, so rows left
 * from earlier runs don't disturb the lookups.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Sample.Tests
{
    public class ApiTests
    {
        [Fact]
        public async Task RegistrationTakesANewEmailOnce()
        {
            var email = Site.NewEmail();
            var first = await Site.Api("userRegistration", new { Email = email, Password = "pw" });
            Assert.Equal(0, first.GetProperty("code").GetInt32());
            Assert.Equal(email, first.GetProperty("user").GetProperty("Email").GetString());

            // A second registration with the same email fails even with a different password, so
            // an account is identified by email alone.
            var again = await Site.Api("userRegistration", new { Email = email, Password = "other" });
            Assert.Equal(1, again.GetProperty("code").GetInt32());
            Assert.Equal("Email Already Exists.", again.GetProperty("message").GetString());
        }

        [Fact]
        public async Task LoginNeedsTheRightPassword()
        {
            var email = Site.NewEmail();
            var user = await Site.Api("userRegistration", new { Email = email, Password = "pw" });

            var login = await Site.Api("userLogin", new { Email = email, Password = "pw" });
            Assert.Equal(0, login.GetProperty("code").GetInt32());
            // The Id returned by login matches the one returned by registration, which shows that
            // login finds the stored account.
            Assert.Equal(user.GetProperty("user").GetProperty("Id").GetInt32(), login.GetProperty("user").GetProperty("Id").GetInt32());

            var wrong = await Site.Api("userLogin", new { Email = email, Password = "wrong" });
            Assert.Equal(1, wrong.GetProperty("code").GetInt32());
        }

        [Fact]
        public async Task AddedPostIsListedWithItsImage()
        {
            using var client = Site.Browser();
            var title = "Post " + Site.NewEmail();
            var added = await Site.AddPost(client, title, "1");
            Assert.Equal(0, added.GetProperty("code").GetInt32());
            // Only the title and file name differ from the accepted upload, yet a notes.txt file
            // is refused with code 1 and, as checked below, is never listed.
            Assert.Equal(1, (await Site.AddPost(client, "Text " + title, "1", "notes.txt")).GetProperty("code").GetInt32());

            var all = await Site.Api("getAllPost");
            Assert.Equal(0, all.GetProperty("code").GetInt32());
            Assert.DoesNotContain(all.GetProperty("posts").EnumerateArray(), p => p.GetProperty("Title").GetString() == "Text " + title);
            // Single fails if the title matches no post or several posts, so the GUID in the title
            // guards against rows from earlier runs.
            var post = all.GetProperty("posts").EnumerateArray().Single(p => p.GetProperty("Title").GetString() == title);
            Assert.Equal("about " + title, post.GetProperty("Description").GetString());
            var image = post.GetProperty("Image").GetString();
            // The image comes back as an absolute URL under /Images/Post/, and fetching it returns
            // exactly the bytes that were uploaded.
            Assert.StartsWith(Site.Url + "/Images/Post/", image);
            Assert.Equal("image of " + title, await client.GetStringAsync(image));
        }

        [Fact]
        public async Task AdminLoginNeedsTheRightPassword()
        {
            var admin = Site.NewAdmin();
            var login = await Site.Api("adminLogin", new { Email = admin.Email, Password = admin.Password });
            Assert.Equal(0, login.GetProperty("code").GetInt32());
            Assert.Equal(admin.Email, login.GetProperty("admin").GetProperty("Email").GetString());

            var wrong = await Site.Api("adminLogin", new { Email = admin.Email, Password = "wrong" });
            Assert.Equal(1, wrong.GetProperty("code").GetInt32());
        }

        [Fact]
        public async Task UsersAreListedWithoutPasswords()
        {
            var email = Site.NewEmail();
            await Site.Api("userRegistration", new { Email = email, Password = "pw" });

            var all = await Site.Api("getAllUsers");
            var user = all.GetProperty("users").EnumerateArray().Single(u => u.GetProperty("Email").GetString() == email);
            // The Password property is still present in each user object but holds JSON null, so
            // GetProperty succeeds and only the value kind is checked.
            Assert.Equal(System.Text.Json.JsonValueKind.Null, user.GetProperty("Password").ValueKind);
        }
    }
}
