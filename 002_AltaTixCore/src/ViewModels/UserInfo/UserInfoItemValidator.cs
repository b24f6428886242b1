/*
 * Checks an edited user profile with FluentValidation before it is accepted. The form must report
 * changes, email fields must be well formed, and each phone field must fit character-length bounds
 * from UserInfoSettings. Empty fields are skipped, so clearing a value passes. Private mail and
 * the work phone fields are checked only for employees. One settings flag picks either the
 * international or the national length bounds.
 */
using FluentValidation;
using UMS.Data.Models;
using AltaTix.Core.Interfaces.Services;

namespace AltaTix.Core.ViewModels.UserInfo
{
    public class UserInfoItemValidator : AbstractValidator<UserInfoEditViewModel>
    {
        public UserInfoItemValidator(UserInfoSettings setting, IAuthService authService)
        {
            // Read once here, so every later When condition uses the employee status from when
            // this validator was built, not from when Validate runs.
            var isEmployee = authService.IsEmployee;

            // Within each rule chain, a failed check ends that chain, so a too-short number
            // reports InvalidPhoneNumber once and its maximum-length check is skipped.
            CascadeMode = CascadeMode.StopOnFirstFailure;

            // Rejects a submission whose ChangesMade is false even when every field is valid.
            RuleFor(vm => vm.ChangesMade)
                .Equal(true).WithMessage("NoChangesMade");

            #region Mail

            RuleFor(vm => vm.WorkMail)
                .EmailAddress()
                .WithMessage("InvalidEmail")
                .When(vm => !string.IsNullOrEmpty(vm.WorkMail));

            // A non-employee's private mail is not checked at all, not even for format.
            RuleFor(vm => vm.PrivateMail)
                .EmailAddress()
                .WithMessage("InvalidEmail")
                .When(vm => isEmployee && !string.IsNullOrEmpty(vm.PrivateMail));

            #endregion

            #region Phone number

            // The trailing When guards both length checks before it. Length counts every character
            // of the string, not only digits: if the international minimum were 8, "+123456" (7
            // characters) would fail.
            RuleFor(vm => vm.PhoneNumber)
                .MinimumLength(setting.SmsMinInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.PhoneNumber));

            // Same checks with the national bounds. The flag tests are opposite, so exactly one of
            // this pair runs for a non-empty number.
            RuleFor(vm => vm.PhoneNumber)
                .MinimumLength(setting.SmsMinNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => !setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.PhoneNumber));

            #endregion

            #region Private Mobile Phone

            RuleFor(vm => vm.PrivateMobilePhone)
                .MinimumLength(setting.SmsMinInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.PrivateMobilePhone));

            RuleFor(vm => vm.PrivateMobilePhone)
                .MinimumLength(setting.SmsMinNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => !setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.PrivateMobilePhone));

            #endregion

            #region Work Mobile Phone

            // Work numbers add the employee test to the same international/national pair, so for
            // other users these fields pass with any content.
            RuleFor(vm => vm.WorkMobilePhone)
                .MinimumLength(setting.SmsMinInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => isEmployee
                            && setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.WorkMobilePhone));

            RuleFor(vm => vm.WorkMobilePhone)
                .MinimumLength(setting.SmsMinNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => isEmployee
                            && !setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.WorkMobilePhone));

            #endregion

            #region Work Phone Number

            RuleFor(vm => vm.WorkPhoneNumber)
                .MinimumLength(setting.SmsMinInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxInternationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => isEmployee
                            && setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.WorkPhoneNumber));

            // Both bound failures share one message key, so a caller cannot tell whether the
            // number was too short or too long.
            RuleFor(vm => vm.WorkPhoneNumber)
                .MinimumLength(setting.SmsMinNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .MaximumLength(setting.SmsMaxNationalNumberLength)
                .WithMessage("InvalidPhoneNumber")
                .When(vm => isEmployee
                            && !setting.SmsAllowInternationalNumber
                            && !string.IsNullOrEmpty(vm.WorkPhoneNumber));

            #endregion
        }
    }
}
