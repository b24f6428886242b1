/*
 * Deserializes a push notification by loading the whole JSON object, reading its Type property,
 * creating the matching concrete item and then letting the serializer fill that item from the same
 * JSON. CanConvert matches only the exact base type.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UMS.Data.Models.App.Notifications;

namespace AltaTix.Core.Serializers
{
    /// <summary>
    /// Reads a push notification (FCM data, where every value is a string, or a saved item) into
    /// the subclass that its "Type" names. Writing uses the default serializer.
    /// </summary>
    public class PushNotificationConverter : JsonConverter
    {
        private const NotificationType UnknownType = (NotificationType) (-1);

        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => objectType == typeof(BasePushNotificationItem);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;

            var json = JObject.Load(reader);
            // The match ignores case, so both "Type" and "type" are found; a missing property
            // leaves type null.
            var property = json.Property(nameof(BasePushNotificationItem.Type), StringComparison.OrdinalIgnoreCase);
            NotificationType? type;
            try
            {
                // Going through the serializer applies its settings when the value is turned into
                // the enum.
                type = property?.Value.ToObject<NotificationType?>(serializer);
            }
            catch (JsonSerializationException)
            {
                // A type name this app does not know gives an item of an unknown type.
                property.Remove();
                // The bad Type property was removed just above, so Populate does not read the same
                // value again and throw; the item then keeps this marker as its Type.
                type = UnknownType;
            }

            // The original reader has already been consumed by JObject.Load, so a new reader over
            // the loaded object feeds Populate.
            var item = Create(type);
            using (var itemReader = json.CreateReader())
                serializer.Populate(itemReader, item);
            return item;
        }

        private static BasePushNotificationItem Create(NotificationType? type)
        {
            switch (type)
            {
                case NotificationType.PUSH_NEWS:
                    return new NewsPushNotification();
                case NotificationType.PUSH_TIME_TABLE_CHANGED:
                    return new TimetableChangedPushNotification();
                case NotificationType.PUSH_GRADES:
                    return new GradesPushNotification();
                case NotificationType.PUSH_ALERT:
                    return new AlertPushNotification();
                default:
                    // Any other value, including the unknown marker, gives a plain base item that
                    // still carries its Type; a null type becomes the enum's default value.
                    return new BasePushNotificationItem {Type = type ?? default(NotificationType)};
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            throw new NotSupportedException();
    }
}
