// Stands in for the maker's UMS.Data.Models user-info models: the user's own data, what of it may be edited, and who may see the picture.
using System;
using System.Collections.Generic;

namespace UMS.Data.Models
{
    public enum PicturePrivacy
    {
        Nobody,
        School,
        Everyone
    }

    public class UserInfoItem
    {
        public string FullName { get; set; }
        public DateTime? Birthday { get; set; }
        public string Address { get; set; }
        public string PostalCode { get; set; }
        public string City { get; set; }
        public string PhoneNumber { get; set; }
        public string MobilePhone { get; set; }
        public string PrivateMobilePhone { get; set; }
        public string WorkMobilePhone { get; set; }
        public string WorkPhoneNumber { get; set; }
        public string PrivateMail { get; set; }
        public string WorkMail { get; set; }
        public bool ReceiveSms { get; set; }
        public PicturePrivacy PicturePrivacy { get; set; }
        public List<UserInfoCourse> Courses { get; set; } = new List<UserInfoCourse>();
    }

    public class UserInfoCourse
    {
        public string Title { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
    }

    public class UserInfoSettings
    {
        public int SmsMinNationalNumberLength { get; set; }
        public int SmsMaxNationalNumberLength { get; set; }
        public int SmsMinInternationalNumberLength { get; set; }
        public int SmsMaxInternationalNumberLength { get; set; }
        public bool SmsAllowInternationalNumber { get; set; }
        public bool SelfieEnabled { get; set; }
        public bool PhoneNumberAllowEdit { get; set; }
        public bool PrivateMobilePhoneAllowEdit { get; set; }
        public bool WorkMobilePhoneAllowEdit { get; set; }
        public bool WorkPhoneAllowEdit { get; set; }
        public bool PrivateMailAllowEdit { get; set; }
        public bool WorkMailAllowEdit { get; set; }
        public bool PicturePrivacySettingAllowEdit { get; set; }
        public bool NeverReceiveSmsAllowEdit { get; set; }
    }
}
