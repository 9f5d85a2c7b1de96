/*
 * Public user side of the MVC site, mirroring the admin controller: the login and registration
 * forms post JSON to the site's own Web API, and pages guarded by the Email and UserId session
 * keys fetch posts from that API over HTTP. Login fills the two keys and Logout clears them.
 * Unlike the admin side, guards and results here render views directly instead of redirecting, so
 * the browser's address stays on the action that was called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Mvc;
using Sample.Models;

namespace Sample.Controllers
{
    public class HomeController : Controller
    {
        /// <summary>
        /// Computed once from the first request that touches the class and used as the base for all
        /// API calls.
        /// </summary>
        public static string path = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Authority;
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Register()
        {
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }
        [HttpPost]
        public ActionResult Login(Login login)
        {
            if(ModelState.IsValid)
            {
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(login);
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/json";
                    string response = client.UploadString(path + "/api/SampleApi/userLogin", "POST", data);
                    UserResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<UserResponse>(response);
                    // Code 0 means the email and password matched a stored user; the session is
                    // filled before posts are loaded, so later visits to Home pass its guard.
                    if (resp.code == 0)
                    {
                        Session["Email"] = resp.user.Email;
                        Session["UserId"] = resp.user.Id;
                        var request = (HttpWebRequest)WebRequest.Create(path + "/api/SampleApi/getAllPost");
                        request.Method = "GET";
                        request.KeepAlive = false;
                        var httpResponse = request.GetResponse();

                        StreamReader reader = new StreamReader(httpResponse.GetResponseStream());
                        string result = reader.ReadToEnd();
                        reader.Close();
                        PostListResponse responses = Newtonsoft.Json.JsonConvert.DeserializeObject<PostListResponse>(result);
                        List<tbl_Post> posts = responses.posts;

                        // Renders the Home view directly with the post list, which is null when
                        // the API reports no posts or an error; the address bar still shows Login.
                        return View("Home", posts);
                    }
                    // A failed login (code 1 or -1) shows the Index view, not the form.
                    return View("Index");
                }
            }
            else
            {
                return View();
            }
        }
        [HttpPost]
        public ActionResult Register(tbl_User user)
        {
            if (ModelState.IsValid)
            {
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(user);
                using (WebClient client = new WebClient())
                {
                    client.Headers[HttpRequestHeader.ContentType] = "text/json";
                    string response = client.UploadString(path + "/api/SampleApi/userRegistration", "POST", data);
                    UserResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<UserResponse>(response);
                    // Code 0 means the user was saved; code 1 (email already registered) and code
                    // -1 (exception) re-render the registration form with no model.
                    if (resp.code == 0)
                    {
                        return View("Login");
                    }
                    return View();
                }
            }
            else
            {
                return View();
            }
        }
        public ActionResult Logout()
        {
            Session["Email"] = null;
            Session["UserId"] = null;
            // Both keys were just cleared, so this branch is the one taken and Index is shown.
            if(Session["Email"] == null && Session["UserId"] == null)
            {
                return View("Index");
            }
            return View("Home");
        }
        [HttpGet]
        public ActionResult Home()
        {
            // A missing session renders the Login view in place rather than redirecting.
            if (Session["Email"] == null && Session["UserId"] == null)
            {
                return View("Login");
            }
            var request = (HttpWebRequest)WebRequest.Create(path +"/api/SampleApi/getAllPost");
            request.Method = "GET";
            request.KeepAlive = false;
            var response = request.GetResponse();

            StreamReader reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            reader.Close();
            PostListResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<PostListResponse>(result);
            List<tbl_Post> post = resp.posts;
            return View(post);
        }
        public ActionResult addpost()
        {
            // Guards the add-post form with the same session check; this action saves nothing
            // itself.
            if (Session["Email"] == null && Session["UserId"] == null)
            {
                return View("Login");
            }
            return View();
        }


    }
}
