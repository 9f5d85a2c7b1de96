/*
 * Operations that SampleApiController forwards to; SampleMain implements each one and reports
 * failure through the returned envelope's code rather than by throwing.
 */
using System.Web;

namespace Sample.Models
{
    interface ISample
    {
        UserResponse userRegistration(tbl_User user);
        UserResponse userLogin(Login login);
        PostResonse addPost(tbl_Post post);
        PostListResponse getAllPost();
        AdminResponse adminLogin(tbl_Admin admin);
        UserListResponse getAllUsers();
    }
}
