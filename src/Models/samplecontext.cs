/*
 * Entity Framework Core context over PostgreSQL, exposing the users, posts and admins tables.
 */
using System.Web;
using System.Configuration;
using Microsoft.EntityFrameworkCore;

namespace Sample.Models
{
    public class samplecontext : DbContext
    {
        public DbSet<tbl_User> users { get; set; }
        public DbSet<tbl_Post> posts { get; set; }
        public DbSet<tbl_Admin> admins { get; set; }
        /// <summary>
        /// Runs for each new context; the connection string comes from the samplecontext entry in
        /// the application's configuration file.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder options)
        {
            options.UseNpgsql(ConfigurationManager.ConnectionStrings["samplecontext"].ConnectionString);
        }
    }
}
