/*
 * Data layer behind the Web API: each method opens a new samplecontext, queries or saves through
 * Entity Framework Core, and packs the outcome into a response envelope. Every method wraps its
 * work in try/catch, so database errors come back as code -1 with the exception message instead of
 * propagating to the API. Lists are post-processed before they are returned: post images become
 * absolute URLs and user passwords are cleared. This happens on the loaded objects only, since no
 * save follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace Sample.Models
{
    public class SampleMain : ISample
    {
        /// <summary>
        /// Base URL of the current request, captured when this instance is created; getAllPost
        /// prefixes it to image names.
        /// </summary>
        string path = HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Authority;
        public UserResponse userRegistration(tbl_User user)
        {
            UserResponse resp = new UserResponse();
            samplecontext context = new samplecontext();
            try
            {
                // Any existing user with the same email stops registration with code 1 before
                // anything is added.
                tbl_User tblUser = context.users.Where(x => x.Email == user.Email).FirstOrDefault();
                if (tblUser != null)
                {
                    resp.code = 1;
                    resp.status = "Error";
                    resp.message = "Email Already Exists.";
                    return resp;
                }
                context.users.Add(user);
                context.SaveChanges();
                resp.code = 0;
                resp.status = "Success";
                resp.message = "User Register Successfully.";
                resp.user = user;
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
        }
        public UserResponse userLogin(Login login)
        {
            UserResponse resp = new UserResponse();
            samplecontext context = new samplecontext();
            try
            {
                // Both email and password must equal a stored row; a miss gives code 1 and leaves
                // user null.
                tbl_User tbluser = context.users.Where(x => x.Email == login.Email && x.Password == login.Password).FirstOrDefault();
                if (tbluser != null)
                {
                    resp.code = 0;
                    resp.status = "Success";
                    resp.message = "User Login Successfully.";
                    resp.user = tbluser;
                    return resp;
                }
                resp.code = 1;
                resp.status = "Error";
                resp.message = "Email Or Password InCorrect";
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
        }
        public PostResonse addPost(tbl_Post post)
        {
            PostResonse resp = new PostResonse();
            samplecontext context = new samplecontext();
            try
            {
                // A null post gives code 1 without touching the database.
                if(post != null)
                {
                    context.posts.Add(post);
                    context.SaveChanges();
                    resp.code = 0;
                    resp.status = "Success";
                    resp.message = "Post Added Successfully.";
                    resp.post = post;
                    return resp;
                }
                resp.code = 1;
                resp.status = "Error";
                resp.message = "Error in add Post.";
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
            
        }
        public PostListResponse getAllPost()
        {
            PostListResponse resp = new PostListResponse();
            samplecontext context = new samplecontext();
            try
            {
                List<tbl_Post> post = context.posts.ToList();
                foreach (tbl_Post p in post)
                {
                    // Rewrites each stored file name into a URL, for example "T_a.png" becomes
                    // path + "/Images/Post/T_a.png". No SaveChanges follows, so the database keeps
                    // the bare name.
                    p.Image = path + "/Images/Post/" + p.Image;
                }
                // An empty table is reported as code 1 with posts left null, not as an empty list.
                if (post.Count() > 0)
                {
                    resp.code = 0;
                    resp.status = "Success";
                    resp.message = "Posts Get Successfully.";
                    resp.posts = post;
                    return resp;
                }
                resp.code = 1;
                resp.status = "Error";
                resp.message = "Details not availbale.";
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
        }
        public AdminResponse adminLogin(tbl_Admin admin)
        {
            AdminResponse resp = new AdminResponse();
            samplecontext context = new samplecontext();
            try
            {
                // Same email-and-password equality lookup as userLogin, against the admins table.
                tbl_Admin tbladmin = context.admins.Where(x => x.Email == admin.Email && x.Password == admin.Password).FirstOrDefault();
                if(tbladmin != null)
                {
                    resp.code = 0;
                    resp.status = "Success";
                    resp.message = "Admin Login Successfully.";
                    resp.admin = tbladmin;
                    return resp;
                }
                resp.code = 1;
                resp.status = "Error";
                resp.message = "Email Or Password InCorrect";
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
        }
        public UserListResponse getAllUsers()
        {
            UserListResponse resp = new UserListResponse();
            samplecontext context = new samplecontext();
            try
            {
                List<tbl_User> users = context.users.ToList();
                foreach (tbl_User u in users)
                {
                    // Passwords are blanked on the loaded entities before they leave the API;
                    // nothing is saved afterward, so the stored passwords are untouched.
                    u.Password = null;
                }
                // As with posts, no users means code 1 and a null list, which the admin Home page
                // counts as 0.
                if(users.Count() > 0)
                {
                    resp.code = 0;
                    resp.status = "Success";
                    resp.message = "Users Get Successfully.";
                    resp.users = users;
                    return resp;
                }
                resp.code = 1;
                resp.status = "Error";
                resp.message = "Users Not Available.";
                return resp;
            }
            catch(Exception ex)
            {
                resp.code = -1;
                resp.status = "error";
                resp.message = ex.Message;
                return resp;
            }
        }
    }
}
