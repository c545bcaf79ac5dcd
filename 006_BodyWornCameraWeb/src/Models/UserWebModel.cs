/*
 * Form model for a user: first name, surname and email are required, and the email must also match
 * the pattern.
 */
using System.ComponentModel.DataAnnotations;

namespace BodyWornCamera.Web.Models
{
    public class UserWebModel
    {
        [Required]
        [Display(Name = "First Name")]
        public string FirstName { get; set; }

        [Required]
        [Display(Name = "Surname")]
        public string LastName { get; set; }

        [Required]
        [Display(Name = "Email")]
        [RegularExpression(@"^[a-zA-Z0-9._%+-]+@[a-zA-Z0-9.-]+\.[a-zA-Z]{2,6}$", ErrorMessage = "Invalid email format.")]
        public string Email { get; set; }

        /// <summary>
        /// UserType and User carry no validation attributes.
        /// </summary>
        public DAL.User.UserType UserType { get; set; }
        
        public DAL.User User { get; set; }
    }
}
