/*
 * Login form input; validation rejects a missing Username or Password.
 */
using System.ComponentModel.DataAnnotations;

namespace BodyWornCamera.Web.Models
{
    public class LoginWebModel
    {
        [Required]
        [Display(Name = "Username")]
        public string Username { get; set; }

        [Required]
        [DataType(DataType.Password)]
        [Display(Name = "Password")]
        public string Password { get; set; }
    }
}
