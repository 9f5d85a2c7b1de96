/*
 * Plain data classes for users, posts, admins and the login form. The Required attributes make
 * model validation reject an empty Email or Password, which is why the register page can show "The
 * Password field is required."
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Sample.Models
{
    public class tbl_User
    {
        public int Id { get; set; }
        [Required]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
    }
    public class tbl_Post
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public string Image { get; set; }
        public int UserId { get; set; }
        public DateTime Posteddate { get; set; }
    }
    public class tbl_Admin
    {
        /// <summary>
        /// [Key] marks AdminId as the key because the property is not named Id.
        /// </summary>
        [Key]
        public int AdminId { get; set; }
        [Required]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
    }
    public class Login
    {
        [Required]
        public string Email { get; set; }
        [Required]
        public string Password { get; set; }
    }
}
