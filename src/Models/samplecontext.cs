using System.Web;
using System.Data.Entity;

namespace Sample.Models
{
    public class samplecontext : DbContext
    {
        public DbSet<tbl_User> users { get; set; }
        public DbSet<tbl_Post> posts { get; set; }
        public DbSet<tbl_Admin> admins { get; set; }
    }
}
