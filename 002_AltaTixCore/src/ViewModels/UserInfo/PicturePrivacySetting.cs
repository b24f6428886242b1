using AltaTix.Core.Interfaces;

namespace AltaTix.Core.ViewModels.UserInfo
{
    /// <summary>
    /// A choice of who may see the user's picture, with its text (key "PicturePrivacy" + name).
    /// </summary>
    public class PicturePrivacySetting
    {
        public PicturePrivacySetting(UMS.Data.Models.PicturePrivacy value, ITranslator translator)
        {
            Value = value;
            TranslatedPicturePrivacy = translator?.GetText("PicturePrivacy" + value.ToString("G")) ?? value.ToString("G");
        }

        public UMS.Data.Models.PicturePrivacy Value { get; }

        public string TranslatedPicturePrivacy { get; }
    }
}
