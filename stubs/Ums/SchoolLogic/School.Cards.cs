// Stands in for the school server's student and employee cards and the users' pictures, kept per user name.
// A card's name and birthday come from the user's info (School.UserInfo.cs).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UMS.Data.Models;

namespace UMS.SchoolLogic
{
    public partial class School
    {
        [JsonProperty] public Dictionary<string, StudentCardItem> StudentCards = new Dictionary<string, StudentCardItem>();
        [JsonProperty] public Dictionary<string, byte[]> Pictures = new Dictionary<string, byte[]>();

        public Reply GetStudentCard(User user)
        {
            if (!StudentCards.TryGetValue(user.Name, out var card)) return Reply.Fail(UMSExceptionCode.NotFound);
            var info = InfoOf(user);
            card.FullName = info.FullName;
            card.Birthday = info.Birthday;
            return Reply.Ok(card);
        }

        /// <summary>The student confirms the card: a card that has not expired is validated today, an expired one is refused.</summary>
        public Reply ApproveStudentCard(User user)
        {
            if (!StudentCards.TryGetValue(user.Name, out var card)) return Reply.Fail(UMSExceptionCode.NotFound);
            card.Validated = card.ExpirationDate >= DateTime.Today;
            if (card.Validated == true) card.VerifiedDate = DateTime.Today;
            return GetStudentCard(user);
        }

        public Reply GetEmployeeCard(User user)
        {
            if (!user.IsEmployee) return Reply.Fail(UMSExceptionCode.Forbidden);
            var info = InfoOf(user);
            return Reply.Ok(new EmployeeCardItem { FullName = info.FullName, Username = user.Name, Birthday = info.Birthday });
        }

        public Reply GetUserPicture(User user) => Reply.Ok(Pictures.TryGetValue(user.Name, out var picture) ? picture : null);

        /// <summary>Stores the user's picture; no bytes remove it.</summary>
        public Reply SaveUserPicture(User user, byte[] picture)
        {
            if (picture == null || picture.Length == 0) Pictures.Remove(user.Name);
            else Pictures[user.Name] = picture;
            return Reply.Ok(null);
        }
    }
}
