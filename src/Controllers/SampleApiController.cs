/*
 * Web API endpoints, reached as api/SampleApi/{action}, that the MVC controllers call over HTTP.
 * Each action hands its bound model to an ISample implementation and returns the response envelope
 * as JSON. The exception is addPost, which first builds the post from a multipart form and saves
 * its image to disk.
 */
using System;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using Sample.Models;

namespace Sample.Controllers
{
    public class SampleApiController : ApiController
    {
        ISample isample = new SampleMain();
        string path = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Authority;
        [System.Web.Http.HttpPost]
        public UserResponse userRegistration(tbl_User user)
        {
            return isample.userRegistration(user);
        }
        [System.Web.Http.HttpPost]
        public UserResponse userLogin(Login login)
        {
            return isample.userLogin(login);
        }
        [System.Web.Http.HttpPost]
        public PostResonse addPost()
        {
            var request = HttpContext.Current.Request;
            var postedfile = request.Files[0];
            // GetFileName drops any directory part of the uploaded name; the extension is
            // lowercased, so "photo.JPG" passes as ".jpg".
            string fileName = System.IO.Path.GetFileName(postedfile.FileName);
            string extension = System.IO.Path.GetExtension(fileName).ToLowerInvariant();
            if (extension != ".png" && extension != ".jpg" && extension != ".jpeg" && extension != ".gif" && extension != ".bmp" && extension != ".webp")
            {
                return new PostResonse { code = 1, status = "Error", message = "Image must be a .png, .jpg, .jpeg, .gif, .bmp or .webp file." };
            }
            string folder = HttpContext.Current.Server.MapPath("~/Images/Post/");
            // Prefixing the current tick count keeps two uploads of the same name apart; only this
            // file name is stored, and getAllPost later turns it into a URL.
            string image = DateTime.Now.Ticks + "_" + fileName;
            postedfile.SaveAs(folder + image);
            tbl_Post post = new tbl_Post();
            post.Description = request.Form["Description"];
            post.Title = request.Form["Title"];
            post.UserId = Convert.ToInt32(request.Form["UserId"]);
            post.Image = image;
            // Formatting and parsing back trims the timestamp to whole seconds.
            post.Posteddate = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            return isample.addPost(post);
        }
        [System.Web.Http.HttpGet]
        public PostListResponse getAllPost()
        {
            return isample.getAllPost();
        }
        [System.Web.Http.HttpPost]
        public AdminResponse adminLogin(tbl_Admin admin)
        {
            return isample.adminLogin(admin);
        }
        [System.Web.Http.HttpGet]
        public UserListResponse getAllUsers()
        {
            return isample.getAllUsers();
        }
    }
}
