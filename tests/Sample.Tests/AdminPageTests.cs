/*
 * Drives the admin pages through a client that keeps cookies, with a fresh admin for each test so
 * logins never collide. Each test checks the HTML returned after a form post or page fetch by
 * matching headings and paragraph markup.
 */
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace Sample.Tests
{
    public class AdminPageTests
    {
        /// <summary>
        /// Returns a client whose cookies hold an admin session. The test fails early if the login
        /// form comes back instead of the dashboard.
        /// </summary>
        static async Task<HttpClient> LoggedIn()
        {
            var admin = Site.NewAdmin();
            var browser = Site.Browser();
            Assert.Contains("<h2>Dashboard</h2>", await Site.Submit(browser, "/Admin/Login", admin.Email, admin.Password));
            return browser;
        }

        [Fact]
        public async Task LoginLandsOnTheDashboardWithCounts()
        {
            var admin = Site.NewAdmin();
            await Site.Api("userRegistration", new { Email = Site.NewEmail(), Password = "pw" });
            using var browser = Site.Browser();
            // A wrong password shows the login page again rather than the dashboard, and the same
            // client is then reused for the good login.
            Assert.Contains("<h2>Admin Login</h2>", await Site.Submit(browser, "/Admin/Login", admin.Email, "wrong"));

            var dashboard = await Site.Submit(browser, "/Admin/Login", admin.Email, admin.Password);
            // The counts are read after the login so they match what the dashboard rendered, which
            // holds only while no other request adds users or posts in between.
            var users = (await Site.Api("getAllUsers")).GetProperty("users").GetArrayLength();
            var posts = (await Site.Api("getAllPost")).GetProperty("posts").GetArrayLength();
            Assert.Contains("<h2>Dashboard</h2>", dashboard);
            Assert.Contains("<p>Users: " + users + "</p>", dashboard);
            Assert.Contains("<p>Posts: " + posts + "</p>", dashboard);
        }

        [Fact]
        public async Task UsersPageListsARegisteredEmail()
        {
            var email = Site.NewEmail();
            await Site.Api("userRegistration", new { Email = email, Password = "pw" });
            using var browser = await LoggedIn();
            Assert.Contains("<p>" + email + "</p>", await browser.GetStringAsync("/Admin/Users"));
        }

        [Fact]
        public async Task PostsPageListsAPostsTitle()
        {
            using var browser = await LoggedIn();
            // Eight hex characters from a GUID keep the title unique enough to find on the page.
            var title = "Admin" + Site.NewEmail().Substring(0, 8);
            await Site.AddPost(browser, title, "1");
            Assert.Contains("<h3>" + title + "</h3>", await browser.GetStringAsync("/Admin/Posts"));
        }

        [Fact]
        public async Task LogOutReturnsToLoginAndLocksTheAdminPages()
        {
            using var browser = await LoggedIn();
            Assert.Contains("<h2>Admin Login</h2>", await browser.GetStringAsync("/Admin/LogOut"));
            // After logout the same cookies no longer open the Users page, and the login page is
            // served instead.
            Assert.Contains("<h2>Admin Login</h2>", await browser.GetStringAsync("/Admin/Users"));
        }
    }
}
