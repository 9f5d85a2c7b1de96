/*
 * Exercises the Home controller's user pages with a client that keeps cookies, from registration
 * and login through the feed, adding a post and logging out. Pages are told apart by their h2
 * headings: Sample for the index, Login for the login form and Posts for the feed.
 */
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace Sample.Tests
{
    public class UserPageTests
    {
        /// <summary>
        /// Registers through the form and then logs in with the same client. The Posts heading
        /// confirms that the session cookie is set.
        /// </summary>
        static async Task<HttpClient> LoggedIn(string email)
        {
            var browser = Site.Browser();
            await Site.Submit(browser, "/Home/Register", email, "pw");
            Assert.Contains("<h2>Posts</h2>", await Site.Submit(browser, "/Home/Login", email, "pw"));
            return browser;
        }

        [Fact]
        public async Task RegisterLeadsToLoginAndTurnsAwayAnEmptyField()
        {
            using var browser = Site.Browser();
            Assert.Contains("The Password field is required.", await Site.Submit(browser, "/Home/Register", Site.NewEmail(), ""));
            Assert.Contains("<h2>Login</h2>", await Site.Submit(browser, "/Home/Register", Site.NewEmail(), "pw"));
        }

        [Fact]
        public async Task LoginShowsTheFeedAndAWrongPasswordLandsOnIndex()
        {
            var email = Site.NewEmail();
            using var browser = await LoggedIn(email);
            Assert.Contains("<h2>Posts</h2>", await browser.GetStringAsync("/Home/Home"));
            // A new client tries the wrong password without the good login's session, and it lands
            // on the index page, not the login form.
            Assert.Contains("<h2>Sample</h2>", await Site.Submit(Site.Browser(), "/Home/Login", email, "wrong"));
        }

        [Fact]
        public async Task FeedWithoutLoginShowsTheLoginForm()
        {
            using var browser = Site.Browser();
            Assert.Contains("<h2>Login</h2>", await browser.GetStringAsync("/Home/Home"));
            // Both the feed and the add-post page show the login form to a client with no session.
            Assert.Contains("<h2>Login</h2>", await browser.GetStringAsync("/Home/addpost"));
        }

        [Fact]
        public async Task AddedPostShowsInTheFeedWithItsImage()
        {
            using var browser = await LoggedIn(Site.NewEmail());
            var form = await browser.GetStringAsync("/Home/addpost");
            // The add-post form carries the logged-in user's Id in a UserId input, so the post is
            // tied to this user.
            var userId = Regex.Match(form, "name=\"UserId\" value=\"(\\d+)\"").Groups[1].Value;
            var title = "Feed" + Site.NewEmail().Substring(0, 8);
            await Site.AddPost(browser, title, userId);

            var feed = await browser.GetStringAsync("/Home/Home");
            Assert.Contains("<h3>" + title + "</h3>", feed);
            // The image is found by its alt text, which equals the title, and its src is fetched
            // to compare with the uploaded bytes.
            var image = Regex.Match(feed, "src=\"([^\"]+)\" alt=\"" + title + "\"").Groups[1].Value;
            Assert.Equal("image of " + title, await browser.GetStringAsync(image));
        }

        [Fact]
        public async Task LogoutEndsTheSession()
        {
            using var browser = await LoggedIn(Site.NewEmail());
            // Logout shows the index page, and afterwards the feed falls back to the login form.
            Assert.Contains("<h2>Sample</h2>", await browser.GetStringAsync("/Home/Logout"));
            Assert.Contains("<h2>Login</h2>", await browser.GetStringAsync("/Home/Home"));
        }
    }
}
