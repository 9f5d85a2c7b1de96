/*
 * Admin side of the MVC site. Home, Users and Posts first check the admin session, then fetch
 * their data by calling the site's own Web API over HTTP at the same scheme and host, and
 * deserialize the JSON envelopes into the model types. The POST Login action is the only place
 * that fills the session keys AdminEmail and AdminUserId, and LogOut is the only place that clears
 * them, so the guards depend on that pairing. Each API call blocks until its whole response body
 * has been read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
using System.Web.Mvc;
using Sample.Models;

namespace Sample.Areas.Admin.Controllers
{
    public class AdminController : Controller
    {
        /// <summary>
        /// Static, so it is computed once, when the class is first used, from that request's scheme
        /// and host (Authority includes any port); later requests reuse the same base.
        /// </summary>
        public static string path = System.Web.HttpContext.Current.Request.Url.Scheme + "://" + System.Web.HttpContext.Current.Request.Url.Authority;
        public ActionResult Index()
        {
            return View();
        }
        public ActionResult Home()
        {
            // Redirects only when both admin keys are null; Login sets them together and LogOut
            // clears them together.
            if (Session["AdminEmail"] == null && Session["AdminUserId"] == null)
            {
                return RedirectToAction("Login");
            }
            var request = (HttpWebRequest)WebRequest.Create(path + "/api/SampleApi/getAllUsers");
            request.Method = "GET";
            request.KeepAlive = false;
            var response = request.GetResponse();

            StreamReader reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            reader.Close();
            UserListResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<UserListResponse>(result);
            List<tbl_User> users = resp.users;
            // When the API finds no users it returns code 1 with users left null, so the
            // null-conditional falls back to 0; an empty user table shows 0 here rather than
            // failing.
            ViewBag.Users = users?.Count() ?? 0;

            var posrequest = (HttpWebRequest)WebRequest.Create(path + "/api/SampleApi/getAllPost");
            posrequest.Method = "GET";
            posrequest.KeepAlive = false;
            var posresponse = posrequest.GetResponse();

            StreamReader posreader = new StreamReader(posresponse.GetResponseStream());
            string posresult = posreader.ReadToEnd();
            posreader.Close();
            PostListResponse posresp = Newtonsoft.Json.JsonConvert.DeserializeObject<PostListResponse>(posresult);
            List<tbl_Post> posts = posresp.posts;
            // Same fallback for posts: a null list from code 1 or -1 counts as 0.
            ViewBag.Posts = posts?.Count() ?? 0;
            return View();
        }
        public ActionResult Login()
        {
            return View();
        }
        public ActionResult Users()
        {
            if (Session["AdminEmail"] == null && Session["AdminUserId"] == null)
            {
                return RedirectToAction("Login");
            }
            var request = (HttpWebRequest)WebRequest.Create(path + "/api/SampleApi/getAllUsers");
            request.Method = "GET";
            request.KeepAlive = false;
            var response = request.GetResponse();

            StreamReader reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            reader.Close();
            UserListResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<UserListResponse>(result);
            // The list is null when the API answers code 1 or -1, so the view receives a null
            // model in that case.
            List<tbl_User> user = resp.users;
            
            return View(user);
        }
        public ActionResult Posts()
        {
            if (Session["AdminEmail"] == null && Session["AdminUserId"] == null)
            {
                return RedirectToAction("Login");
            }
            var request = (HttpWebRequest)WebRequest.Create(path + "/api/SampleApi/getAllPost");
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
        [HttpPost]
        public ActionResult Login(tbl_Admin admin)
        {
            // Invalid model state re-renders the form with its validation errors and makes no API
            // call.
            if (ModelState.IsValid)
            {
                string data = Newtonsoft.Json.JsonConvert.SerializeObject(admin);
                using (WebClient client = new WebClient())
                {
                    // The body is the serialized tbl_Admin; Web API's JSON formatter accepts the
                    // text/json content type and binds it to adminLogin's parameter.
                    client.Headers[HttpRequestHeader.ContentType] = "text/json";
                    string response = client.UploadString(path + "/api/SampleApi/adminLogin", "POST", data);
                    AdminResponse resp = Newtonsoft.Json.JsonConvert.DeserializeObject<AdminResponse>(response);
                    // Code 0 means a matching admin was found; code 1 (no match) and code -1
                    // (exception) both send the browser back to the GET Login form with no
                    // message.
                    if (resp.code == 0)
                    {
                        Session["AdminEmail"] = resp.admin.Email;
                        Session["AdminUserId"] = resp.admin.AdminId;
                        return RedirectToAction("Home");
                    }
                    return RedirectToAction("Login");
                }
            }
            else
            {
                return View();
            }
        }
        public ActionResult LogOut()
        {
            // Clearing both keys makes the guards in Home, Users and Posts redirect here; both
            // branches below end at Login.
            Session["AdminEmail"] = null;
            Session["AdminUserId"] = null;
            if (Session["AdminEmail"] == null && Session["AdminUserId"] == null)
            {
                return RedirectToAction("Login");
            }
            return RedirectToAction("Login");
        }
    }
}
