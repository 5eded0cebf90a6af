/*
 * Extends the duplicate view model for contact items with first and last names, plus a full name
 * built from them on each read.
 */
using System;
using PELDEBEX.Client.Framework.Business;

namespace PELDEBEX.Client.Entity.Model
{
    [Serializable]
    public class ContactDuplicateViewModel: DuplicateViewModel<ContactItem>
    {
        #region 选中项
        private string firstName;
        private string lastName;
        public string FirstName { get => firstName; set => firstName = value; }
        public string LastName { get => lastName; set => lastName = value; }
        /// <summary>
        /// Joins with one space, then trims, so a missing part leaves no stray space: FirstName
        /// "Ann" with LastName null gives "Ann " and then "Ann".
        /// </summary>
        public string FullName { get => (FirstName + " " + LastName).Trim(); }
        #endregion
    }
}
