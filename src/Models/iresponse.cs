/*
 * Response envelopes shared by the API and its MVC callers: code 0 is success with the payload
 * set, 1 is an expected failure such as no match or a duplicate email, and -1 carries a caught
 * exception's message. The payload stays null unless code is 0.
 */
using System.Collections.Generic;
using System.Web;

namespace Sample.Models
{
    public class UserResponse
    {
        public int code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public tbl_User user { get; set; }
    }
    public class PostResonse
    {
        public int code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public tbl_Post post { get; set; }
    }
    public class PostListResponse
    {
        public int code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public List<tbl_Post> posts { get; set; }
    }
    public class AdminResponse
    {
        public int code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public tbl_Admin admin { get; set; }
    }
    public class UserListResponse
    {
        public int code { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public List<tbl_User> users { get; set; }
    }
}
